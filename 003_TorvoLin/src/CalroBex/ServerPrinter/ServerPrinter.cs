/*
 * Prepares photo-book pages for printing and preview. It resolves the id markers stored in page
 * XAML into file paths for photos and graphics, points font references at a font cache folder, and
 * turns the pages into WPF canvases, XPS documents or image files. The usual path starts from a
 * book XML file or a .wxml web file loaded through LibroManager or TraduttoreXml. It then runs
 * ReplaceIdGraficaPath, ReplaceFontFamilyPath and ReplaceIdFotoPath in that order, and ends with a
 * split into cover and body pages. For output, each page's XAML is built into a canvas, split into
 * left and right halves by Uielemen2to1, scaled to the target format and wrapped in FixedPages.
 * The only shared state the methods change is the LogConversionePagina list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Documents.Serialization;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.TextFormatting;
using System.Windows.Shapes;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

using CommonData;

using RenteTor;

using CalroBex.LibriElement;
using CalroBex.VisualElement;

using Point = System.Windows.Point;

namespace CalroBex.ServerPrinter
{
    /// <summary>
    /// Every member is static and the type holds no instance data, so callers use its methods
    /// directly on the type.
    /// </summary>
    public class ServerPrinter
    {
        #region field
        /// <summary>
        /// Must stay above ListinoPath, because static initialisers run in textual order and
        /// ListinoPath reads this value.
        /// </summary>
        static String HaltoFolderBase = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "TorvoLin");
        /// <summary>
        /// Crea loads this format list into H5Formati.TorvoLinFormati when no formats are loaded
        /// yet.
        /// </summary>
        static String ListinoPath = System.IO.Path.Combine(HaltoFolderBase, "listino.xml");

        /// <summary>
        /// Backing list for LogConversionePagina; it stays null until the property is first read.
        /// </summary>
        static List<string> logConversionePagina;

        #endregion

        #region property

        /// <summary>
        /// Chooses the photo-id marker by book version. Versions above 2 use the tilde form;
        /// version 2 and below, including 0 and negative values, use the ampersand form. For
        /// example, VersioneLibro 3 gives "~srcpy;" and 2 gives "&amp;srcpy;". Every overload that
        /// takes a version goes through here, so a page must be processed with the version it was
        /// written with, or its markers are not found.
        /// </summary>
        public static string GetMarker(int VersioneLibro)
        {
            if (VersioneLibro > 2)
                return "~srcpy;";
            return "&srcpy;";
        }

        /// <summary>
        /// Created on first read, so callers never see null. One list serves the whole process:
        /// CreateReport (page list) and GetCanvasPage clear it and then append the messages
        /// reported by each ElementoPDF they convert.
        /// </summary>
        public static List<String> LogConversionePagina
        {
            get { if (logConversionePagina == null) logConversionePagina = new List<string>(); return ServerPrinter.logConversionePagina; }
            private set { ServerPrinter.logConversionePagina = value; }
        }
        #endregion

        #region Method
        /// <summary>
        /// Wraps a word in the version-specific marker, producing the form that GetElementiByMarker
        /// and ReplaceIdFotoPath later find and replace. For example, word "42" with version 3
        /// gives "~srcpy;42~srcpy;".
        /// </summary>
        public static string WriteWordMarker(string word, int VersioneLibro)
        {
            return WriteWordMarker(word, GetMarker(VersioneLibro));
        }

        /// <summary>
        /// The same marker goes on both sides; this scheme has no separate closing marker.
        /// </summary>
        public static string WriteWordMarker(string word, string Mark)
        {
            return Mark + word + Mark;
        }

        /// <summary>
        /// Version overload: it picks the marker with GetMarker and delegates to the string
        /// overload.
        /// </summary>
        public static List<String> GetElementiByMarker(string Testo, int VersioneLibro)
        {
            return GetElementiByMarker(Testo, GetMarker(VersioneLibro));
        }
        /// <summary>
        /// Returns the distinct texts found between pairs of the same marker, in order of first
        /// appearance. The first occurrence opens, the next closes, and the scan resumes after the
        /// closer, so text lying between two pairs is never returned. Example: Testo
        /// "aM12MbM7MM12M" with Mark "M" yields "12", then "7", then a duplicate "12" that is
        /// skipped, giving ["12","7"]. An empty text, or one without the marker, gives an empty
        /// list.
        /// </summary>
        public static List<String> GetElementiByMarker(string Testo, string Mark)
        {
            List<String> listNew;
            int start = 0;

            listNew = new List<String>();
            while (true)
            {
                // The search resumes from start, which after each pair points just past the
                // closing marker.
                start = Testo.IndexOf(Mark, start);
                if (start < 0)
                    break;

                // Skips the opening marker so that start points at the first character of the id.
                start += Mark.Length;

                // The closer is simply the next occurrence after the opener; markers alternate
                // between open and close, and nesting is not handled.
                int end = Testo.IndexOf(Mark, start);

                var elemento = Testo.Substring(start, end - start);
                // Duplicates are dropped because callers use String.Replace, which already
                // replaces every occurrence of a marked id in one call.
                if (!listNew.Contains(elemento))
                {
                    listNew.Add(Testo.Substring(start, end - start));
                }

                // Jumps past the closing marker; resuming at end would make the closer be read as
                // the next opener.
                start = end + Mark.Length;
            }
            return listNew;
        }

        /// <summary>
        /// Same scan with distinct start and end markers. For example, MarkStart "[" and MarkEnd
        /// "]" on "x[a]y[b][a]" give ["a","b"]. An end marker is looked for only after a start
        /// marker, so an end marker that appears earlier in the text is ignored.
        /// </summary>
        public static List<String> GetElementiByMarker(string Testo, string MarkStart, string MarkEnd)
        {
            List<String> listNew;
            int start = 0;

            listNew = new List<String>();
            while (true)
            {
                start = Testo.IndexOf(MarkStart, start);
                if (start < 0)
                    break;

                start += MarkStart.Length;

                // The first end marker after the start marker closes the element.
                int end = Testo.IndexOf(MarkEnd, start);

                var elemento = Testo.Substring(start, end - start);
                if (!listNew.Contains(elemento))
                {
                    listNew.Add(Testo.Substring(start, end - start));
                }

                // Resumes after the end marker, so the next start marker is searched for in the
                // remaining text.
                start = end + MarkEnd.Length;
            }
            return listNew;
        }

        /// <summary>
        /// Copies the whole content of stream into a new file at fileFullPath; File.Create replaces
        /// any existing file. A zero-length stream returns before the file is created, so no empty
        /// file appears. Length must be available, so the stream has to be seekable. The buffer
        /// holds stream.Length bytes and Read starts at the current position, so the stream is
        /// expected to be at its start. The streams returned by CreaXPSCopertina and CreaXPSPagine
        /// are rewound to 0 before they are returned.
        /// </summary>
        public static void SaveStreamToFile(String fileFullPath, Stream stream)
        {
            if (stream.Length == 0) return;

            // Create a FileStream object to write a stream to a file
            using (FileStream fileStream = System.IO.File.Create(fileFullPath, (int)stream.Length))
            {
                // Fill the bytes[] array with the stream data
                byte[] bytesInStream = new byte[stream.Length];
                // One Read call fills the buffer, which is sized to the full length of the stream.
                stream.Read(bytesInStream, 0, bytesInStream.Length);
                // Use FileStream object to write to the specified file
                fileStream.Write(bytesInStream, 0, bytesInStream.Length);
            }
        }

        /// <summary>
        /// Resolves photo markers in every page of a book already in memory, using the marker
        /// chosen from the book's own Versione.
        /// </summary>
        public static void ReplaceIdFotoPath(Libro Libro, GetPathPhotoFromID function)
        {
            ReplaceIdFotoPath(Libro, GetMarker(Libro.Versione), function);
        }
        /// <summary>
        /// String overload for one page's XAML. The caller passes the version because a loose XAML
        /// string carries none.
        /// </summary>
        public static void ReplaceIdFotoPath(ref string XAML, GetPathPhotoFromID function, int Versione)
        {
            ReplaceIdFotoPath(ref XAML, GetMarker(Versione), function, Versione);
        }

        /// <summary>
        /// Loads the book from fileXML and resolves photo markers with the marker for VersioneLibro
        /// rather than the book's stored version. It then saves the result over the same file.
        /// </summary>
        public static void ReplaceIdFotoPath(int VersioneLibro, GetPathPhotoFromID function, String fileXML)
        {
            var Libro = LibroManager.ReadFromXML(fileXML);
            ReplaceIdFotoPath(Libro, GetMarker(VersioneLibro), function);
            LibroManager.SaveToXML(fileXML, Libro);
        }
        /// <summary>
        /// Same round trip with an explicit marker. Saving happens only after every page has been
        /// processed, so an exception from function leaves the file on disk unchanged.
        /// </summary>
        public static void ReplaceIdFotoPath(String fileXML, string Mark, GetPathPhotoFromID function)
        {
            var Libro = LibroManager.ReadFromXML(fileXML);

            ReplaceIdFotoPath(Libro, Mark, function);

            LibroManager.SaveToXML(fileXML, Libro);
        }

        /// <summary>
        /// For each page, every distinct id between markers is passed to function, and the whole
        /// marked token is replaced by the returned path. Ids must parse as Int32. Convert.ToInt32
        /// throws FormatException for other text, such as the empty id between two adjacent
        /// markers, and OverflowException beyond the Int32 range. Example: with Mark "~srcpy;", a
        /// page holding "~srcpy;15~srcpy;" twice, and function(15) returning "photo15.jpg", both
        /// occurrences become that path in one Replace.
        /// </summary>
        public static void ReplaceIdFotoPath(Libro Libro, string Mark, GetPathPhotoFromID function)
        {
            foreach (var p in Libro.Pagine)
            {
                List<String> ids = GetElementiByMarker(p.XAML, Mark);
                foreach (string s in ids)
                {
                    string value = Mark + s + Mark;
                    // The ids are read once from the page text and then replaced in turn. The
                    // marker follows each id, so the token for id 1 is not part of the token for
                    // id 15, and one replacement cannot alter another id's token.
                    p.XAML = p.XAML.Replace(value, function(Convert.ToInt32(s)));
                }

            }
        }

        /// <summary>
        /// Same per-token replacement on a single XAML string passed by reference, so the caller's
        /// variable receives the new text.
        /// </summary>
        public static void ReplaceIdFotoPath(ref string XAML, string Mark, GetPathPhotoFromID function, int Versione)
        {
            List<String> ids = GetElementiByMarker(XAML, Mark);
            foreach (string s in ids)
            {
                string value = Mark + s + Mark;
                XAML = XAML.Replace(value, function(Convert.ToInt32(s)));
            }
        }

        /// <summary>
        /// Restores and resolves background-graphic ids on every page of the book. First, the
        /// page's first graficasfondo element is parsed. When it has an idgrafica above zero and a
        /// pathgrafica, every occurrence of that path on the page is turned back into Mark+id+Mark,
        /// so an already resolved path is resolved again. Then each marked id is resolved through
        /// function, or, for "0" and negative ids, through the book's theme folder. Each result
        /// must exist on disk, otherwise an exception naming the path is thrown.
        /// </summary>
        public static void ReplaceIdGraficaPath(Libro Libro, string Mark, GetPathGraficaFromID function, int ReplaceServer = 0, string ReplaceTema = "")
        {
            string s = "";

            // Pages are walked by index because i is also the page number used to pick the theme
            // image file name.
            for (int i = 0; i < Libro.Pagine.Count; i++)
            {
                string xaml = Libro.Pagine[i].XAML;
                // Both searches run on a lowercase copy, so the tag matches in any letter case.
                // Only the first graficasfondo element of a page is considered.
                int pos = xaml.ToLower().IndexOf("<hege:graficasfondo");
                int pos2 = xaml.ToLower().IndexOf("</hege:graficasfondo>");

                if (pos >= 0)
                {
                    // Cuts from the opening tag to the closing tag. When no closing tag follows
                    // (pos2 is -1 or before pos), only one character is kept; it holds no
                    // attributes, so both values stay empty.
                    xaml = xaml.Substring(pos, pos2 > pos ? pos2 - pos : 1);
                    // Attributes are split on spaces. Each value is the text between the first and
                    // second '=' with its quotes removed. For example, the piece IdGrafica="57"
                    // gives idgrafica "57".
                    var items = xaml.Split(' ');
                    string pathgrafica = "";
                    string idgrafica = "";
                    for (int h = 0; h < items.Length; h++)
                    {
                        string attributo = items[h];
                        // pathgrafica is tested first, so an attribute whose lowercase text
                        // contains it never reaches the idgrafica branch.
                        if (attributo.ToLower().Contains("pathgrafica"))
                        {
                            pathgrafica = attributo.Split('=')[1].Replace("\"", "");
                            // A path on either of these two fixed hosts clears idgrafica and stops
                            // parsing. The page then keeps that path as it is, and no marker is
                            // put back for it.
                            if (pathgrafica.Contains(@"\\127.0.0.1"))
                            {
                                idgrafica = "";
                                break;
                            }
                            if (pathgrafica.Contains(@"\\10.15.11.50"))
                            {
                                idgrafica = "";
                                break;
                            }
                        }
                        else if (attributo.ToLower().Contains("idgrafica"))
                        {
                            idgrafica = attributo.Split('=')[1].Replace("\"", "");
                        }
                        // Stops once both values are known, so later attributes cannot overwrite
                        // them.
                        if (idgrafica != "" && pathgrafica != "")
                        {
                            break;
                        }
                    }

                    if (idgrafica != "")
                    {
                        // pos is reused to hold the parsed id. A non-numeric id parses to 0 and is
                        // rejected by the check that follows.
                        int.TryParse(idgrafica, out pos);
                        if (pos > 0 && pathgrafica != "")
                        {
                            // Replace works on the whole page text, not only on the cut element,
                            // so every use of that path on the page becomes the marker.
                            Libro.Pagine[i].XAML = Libro.Pagine[i].XAML.Replace(pathgrafica, Mark + idgrafica + Mark);
                        }
                    }
                }

                // Markers are collected after the restore step above, so ids restored there are
                // resolved together with the ids already present.
                List<String> ids = GetElementiByMarker(Libro.Pagine[i].XAML, Mark);
                foreach (string id in ids)
                {
                    string value = Mark + id + Mark;
                    // Ids go through function unless they are exactly "0" or start with '-'; those
                    // two cases take the theme branch. An id such as "00" matches neither test and
                    // is passed to function as 0.
                    if (id != "0" && !id.StartsWith("-"))
                    {
                        // ReplaceServer 1 and 2 rewrite the host part of the returned path to one
                        // of two fixed servers. Any other value keeps the path from function
                        // unchanged.
                        s = function(Convert.ToInt32(id));
                        if (ReplaceServer == 1)
                        {
                            s = function(Convert.ToInt32(id)).Replace(@"127.0.0.1", @"192.168.7.13");
                        }
                        else if (ReplaceServer == 2)
                        {
                            s = function(Convert.ToInt32(id)).Replace(@"127.0.0.1", @"10.15.11.50");
                        }
                    }
                    else
                    {
                        s = "";
                        // A book without a theme takes ReplaceTema. The assignment changes the
                        // book object itself, so later pages and the caller see the new theme.
                        if (String.IsNullOrEmpty(Libro.TemaUsato) && !string.IsNullOrEmpty(ReplaceTema))
                            Libro.TemaUsato = ReplaceTema;

                        // The theme image is named by page index, and ReplaceServer 1 picks the
                        // first theme host while every other value, including 0, picks the second.
                        // When the book still has no theme, s stays empty and the existence check
                        // below throws.
                        if (!String.IsNullOrEmpty(Libro.TemaUsato))
                        {
                            if (ReplaceServer == 1)
                                s = @"\\192.168.7.13\SpoolService\ImageCompilerArchivio\SilverTemi\" + Libro.TemaUsato + @"\" + i + @".jpg";
                            else
                                s = @"\\10.15.11.50\SpoolService\ImageCompilerArchivio\SilverTemi\" + Libro.TemaUsato + @"\" + i + @".jpg";

                            if(!System.IO.File.Exists(s))
                            {
                                // Falls back to the theme's first image. For example, page i = 12
                                // turns "...\T\12.jpg" into "...\T\0.jpg".
                                s = s.Replace(i + ".jpg", "0.jpg");
                            }
                        }
                    }
                    // Every resolved path, from function or from the theme, must exist. The
                    // exception stops the whole book, and pages already processed keep their
                    // changes in memory.
                    if (!System.IO.File.Exists(s))
                    {
                        throw new Exception("Grafica non trovata: " + s);
                    }
                    Libro.Pagine[i].XAML = Libro.Pagine[i].XAML.Replace(value, s);
                }
            }
        }
        /// <summary>
        /// Single-XAML version. It has neither the graficasfondo restore step nor the theme branch.
        /// Every id, including 0 and negative ones, is passed to function, and each result must
        /// exist on disk or an exception is thrown.
        /// </summary>
        public static void ReplaceIdGraficaPath(ref string XAML, string Mark, GetPathGraficaFromID function, int ReplaceServer)
        {
            string s;
            foreach (string id in GetElementiByMarker(XAML, Mark))
            {
                string value = Mark + id + Mark;
                s = function(Convert.ToInt32(id));
                if (ReplaceServer == 1)
                {
                    s = function(Convert.ToInt32(id)).Replace(@"127.0.0.1", @"192.168.7.13");
                }
                else if (ReplaceServer == 2)
                {
                    s = function(Convert.ToInt32(id)).Replace(@"127.0.0.1", @"10.15.11.50");
                }

                if (!System.IO.File.Exists(s))
                {
                    throw new Exception("Grafica non trovata: " + s);
                }
                XAML = XAML.Replace(value, s);
            }
        }
        public static void ReplaceFontFamilyPath(Libro Libro, string PathFontCache)
        {
            FontManager.LoadData();
            List<String> list = new List<string>();
            string Fontfamiy;
            int i = 0, j = 0;

            PathFontCache = PathFontCache.Replace("\\", "/");

            for (int m = 0; m < Libro.Pagine.Count; m++)
            {
                // The scan positions restart for each page.
                i = 0; j = 0;
                while (true)
                {
                    // i is the index where the attribute starts. After every outcome it moves
                    // forward by one, so the next search finds the following attribute even when
                    // the current one was rewritten, because the rewritten text still starts at i.
                    i = Libro.Pagine[m].XAML.IndexOf("FontFamily=\"", i);
                    if (i < 0)
                        break;
                    // j is the closing quote, and the value is the text between the opening quote
                    // and j.
                    j = Libro.Pagine[m].XAML.IndexOf("\"", i + "FontFamily=\"".Length);

                    Fontfamiy = Libro.Pagine[m].XAML.Substring(i + "FontFamily=\"".Length, j - (i + "FontFamily=\"".Length));
                    // Fonts shipped under these resource folders are matched by substring and
                    // skipped unchanged.
                    if (Fontfamiy.Contains(@"./resources/#") || Fontfamiy.Contains(@"./resources/fontcopertine/#") || Fontfamiy.Contains(@"./resources/fontcalendar/#") || Fontfamiy.Contains(@"./resources/FontFiabe/#") || Fontfamiy.Contains(@"./resources/fontgoogle/#"))
                    {
                        i++;
                        continue;
                    }
                    // The value already points at the cache folder. Skipping it means a second run
                    // over the same XAML does not nest the path again.
                    if (Fontfamiy.Contains(@"file:///" + PathFontCache + "/#"))
                    {
                        i++;
                        continue;
                    }
                    if (Fontfamiy.Contains(@"file:///"))
                    {
                        int h = Fontfamiy.LastIndexOf("#");
                        if (h < 0)
                        {
                            break;
                        }
                        string fonttemp = Fontfamiy.Substring(h, Fontfamiy.Length - h);

                        Libro.Pagine[m].XAML = Libro.Pagine[m].XAML.Replace(Fontfamiy, @"file:///" + PathFontCache + "/" + fonttemp);
                    }

                    // A name that ChekIfCommon does not accept gets the cache URI as a prefix. The
                    // two extra Replace calls run over the whole page text and collapse a doubled
                    // slash before '#' or before "CacheFont". The first one appears, for example,
                    // when PathFontCache ends with a slash.
                    if (!FontManager.ChekIfCommon(Fontfamiy))
                        Libro.Pagine[m].XAML = Libro.Pagine[m].XAML.Replace("FontFamily=\"" + Fontfamiy + "\"", "FontFamily=\"" + @"file:///" + PathFontCache + @"/#" + Fontfamiy + @"""").Replace("//#", "/#").Replace("//CacheFont", "/CacheFont");

                    i++;
                }
            }
        }

        /// <summary>
        /// Single-string version of the font rewrite, with three differences from the book version.
        /// Only ./resources/# is checked among the resource folders. Finding it ends the scan
        /// instead of skipping the value. The doubled-slash clean-up is not applied. Exceptions
        /// reach the caller; the string GetPagineLibro overload catches and ignores them.
        /// </summary>
        public static void ReplaceFontFamilyPath(ref string XAML, string PathFontCache)
        {
            FontManager.LoadData();
            List<String> list = new List<string>();
            string Fontfamiy;
            int i = 0, j = 0;

            PathFontCache = PathFontCache.Replace("\\", "/");
            i = 0; j = 0;
            while (true)
            {
                i = XAML.IndexOf("FontFamily=\"", i);
                if (i < 0)
                    break;
                j = XAML.IndexOf("\"", i + "FontFamily=\"".Length);

                Fontfamiy = XAML.Substring(i + "FontFamily=\"".Length, j - (i + "FontFamily=\"".Length));
                if (Fontfamiy.Contains(@"./resources/#"))
                {
                    break; ;
                }
                if (Fontfamiy.Contains(@"file:///" + PathFontCache + "/#"))
                {
                    i++;
                    continue;
                }
                if (Fontfamiy.Contains(@"file:///"))
                {
                    int h = Fontfamiy.LastIndexOf("#");
                    if (h < 0)
                    {
                        break;
                    }
                    string fonttemp = Fontfamiy.Substring(h, Fontfamiy.Length - h);

                    XAML = XAML.Replace(Fontfamiy, @"file:///" + PathFontCache + "/" + fonttemp);
                }

                if (!FontManager.ChekIfCommon(Fontfamiy))
                    XAML = XAML.Replace("FontFamily=\"" + Fontfamiy + "\"", "FontFamily=\"" + @"file:///" + PathFontCache + @"/#" + Fontfamiy + @"""");

                i++;
            }
        }


        /// <summary>
        /// Splits a two-page spread canvas into a left and a right canvas, where rect is the area
        /// of the left page. Elements fully inside rect stay left. Elements whose top-left corner
        /// is inside but that overhang stay left, and a clone goes right with Left reduced by
        /// rect.Width. The rest move right with the same shift. Example with rect width 800: an
        /// element at Left 700, width 200 stays left, and its clone sits at Left -100 on the right.
        /// An element at Left 900 moves right to Left 100.
        /// </summary>
        public static List<System.Windows.UIElement> Uielemen2to1(Canvas ui, Rect rect)
        {
            if (ui == null)
                return null;

            Canvas Prima = new Canvas();
            Canvas Seconda = new Canvas();
            List<System.Windows.UIElement> ret = new List<UIElement>();

            List<System.Windows.FrameworkElement> elementi = new List<System.Windows.FrameworkElement>();

            foreach (FrameworkElement elemento in ui.Children)
            {
                elementi.Add(elemento);
            }
            // The source canvas is emptied before redistribution because a WPF element can have
            // only one visual parent; ui stays empty afterwards.
            ui.Children.RemoveRange(0, ui.Children.Count);

            Rect rt;
            foreach (FrameworkElement elemento in elementi)
            {
                rt = new Rect(Canvas.GetLeft(elemento), Canvas.GetTop(elemento), elemento.Width, elemento.Height);

                // An element without Canvas.Left reports NaN; it is placed at X 0 for the tests
                // below.
                if (Double.IsNaN(rt.Left))
                    rt = new Rect(0f, Canvas.GetTop(elemento), elemento.Width, elemento.Height);

                if (elemento.GetType() == typeof(CalroBex.VisualElement.ElementoPDF))
                {
                    // An ElementoPDF may have no explicit size; its Bounds then give the size,
                    // rounded to whole units.
                    if (double.IsNaN(rt.Width))
                        rt.Width = Math.Round(((ElementoPDF)elemento).Bounds.Width, 0);
                    if (double.IsNaN(rt.Height))
                        rt.Height = Math.Round(((ElementoPDF)elemento).Bounds.Height, 0);
                }

                if (elemento.GetType() == typeof(TorvoLin.GraficheElement.GraficaSfondo))
                {
                    // A background graphic at X 0 whose width is within 10 units of the page width
                    // stays left only. One at X 0 with a larger difference stays left, and a
                    // shifted clone goes right. A graphic that is not at X 0 moves right. A
                    // difference of exactly 10 matches neither X 0 test, so such a graphic is
                    // moved right with a negative Left.
                    if (rt.X == 0 && Math.Abs(rt.Width - rect.Width) < 10)
                    {
                        Prima.Children.Add(elemento);
                    }
                    else if (rt.X == 0 && Math.Abs(rt.Width - rect.Width) > 10)
                    {
                        Prima.Children.Add(elemento);
                        // Create a duplicate of the object.
                        FrameworkElement copia = (CommonData.CloneManager.XamlClone(elemento));
                        // The clone is shifted left by one page width, so the part beyond the left
                        // page shows at the right page's origin.
                        Canvas.SetLeft(copia, rt.Left - rect.Width);
                        Seconda.Children.Add(copia);
                    }
                    else
                    {
                        Canvas.SetLeft(elemento, rt.Left - rect.Width);
                        Seconda.Children.Add(elemento);
                    }

                }
                else
                {
                    Rect rtTemp = new Rect();

                    // Negative positions are clamped to 0, and the size shrinks by the amount cut
                    // off, which leaves the visible part. For example, X -50 with width 120
                    // becomes X 0 with width 70, while X -50 with width 40 leaves nothing visible.
                    rtTemp.X = rt.X >= 0 ? rt.X : 0;
                    rtTemp.Y = rt.Y >= 0 ? rt.Y : 0;
                    rtTemp.Width = rt.Width;
                    rtTemp.Height = rt.Height;
                    if (rt.X < 0)
                    {
                        double width = rtTemp.Width - Math.Abs(rt.X);
                        // An element lying wholly above or to the left of the page is skipped.
                        // Since ui was already emptied, it ends up in neither canvas.
                        if (width <= 0)
                            continue;
                        rtTemp.Width = width;
                    }
                    if (rt.Y < 0)
                    {
                        double height = rtTemp.Height - Math.Abs(rt.Y);
                        if (height <= 0)
                            continue;
                        rtTemp.Height = height;
                    }

                    if (rtTemp.Width > rt.Width)
                    {
                        rtTemp.Width = rt.Width;
                    }
                    if (rtTemp.Height > rt.Height)
                    {
                        rtTemp.Height = rt.Height;
                    }


                    // Containment is tested on the clamped rectangle, so an element that only
                    // reaches past the top or left edge can still count as inside.
                    if (rect.Contains(rtTemp))
                        Prima.Children.Add(elemento);
                    else if (rect.Contains(rtTemp.TopLeft))
                    {
                        Prima.Children.Add(elemento);
                        // The PDF element's Child is cleared on the original before cloning, and
                        // nothing here sets it again. CreateReport and GetCanvasPage later rebuild
                        // Child from GetFixedPage on each half.
                        if (elemento.GetType() == typeof(CalroBex.VisualElement.ElementoPDF))
                            (((CalroBex.VisualElement.ElementoPDF)elemento)).Child = null;

                        // Create a duplicate of the object.
                        FrameworkElement copia = (CommonData.CloneManager.XamlClone(elemento));

                        // The right-hand copy moves left by one page width, so its overhang lands
                        // at the start of the right page.
                        Canvas.SetLeft(copia, rt.Left - rect.Width);
                        Seconda.Children.Add(copia);
                    }
                    else
                    {
                        Canvas.SetLeft(elemento, rt.Left - rect.Width);
                        Seconda.Children.Add(elemento);
                    }
                }
            }
            // Index 0 is the left page and index 1 the right. When ui is not null, the list always
            // has exactly these two canvases, which CreaXPSPagine2 relies on.
            ret.Add(Prima);
            ret.Add(Seconda);
            return ret;
        }

        static UIElement GetCanvasCopertina(Boolean IsServer, Canvas ui, System.Drawing.SizeF dimensioneCopertina)
        {
            PageContent pageContent = new PageContent();
            Canvas Pagina = new Canvas();

            List<FrameworkElement> listRemove = new List<FrameworkElement>();
            for (int i = 0; i < ui.Children.Count; i++)
            {
                if (ui.Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoTesto))
                {
                    var RTB = (CalroBex.VisualElement.ElementoTesto)ui.Children[i];
                    // Each Run is cleaned of the placeholder in six variants. The full text with
                    // both angle brackets is removed first, then the forms missing one bracket.
                    // The full form has to come first; otherwise a partial match would leave a
                    // lone bracket behind.
                    foreach (Block blocco in RTB.Document.Blocks)
                    {
                        if (blocco is Paragraph)
                        {
                            foreach (Inline ins in ((Paragraph)blocco).Inlines)
                            {
                                if (ins is Run)
                                {
                                    ((Run)ins).Text = ((Run)ins).Text.Replace("<Fai doppio click ed inserisci il tuo testo>", "");
                                    ((Run)ins).Text = ((Run)ins).Text.Replace("Fai doppio click ed inserisci il tuo testo>", "");
                                    ((Run)ins).Text = ((Run)ins).Text.Replace("<Fai doppio click ed inserisci il tuo testo", "");
                                    ((Run)ins).Text = ((Run)ins).Text.Replace("<Fai click ed inserisci il tuo testo>", "");
                                    ((Run)ins).Text = ((Run)ins).Text.Replace("Fai click ed inserisci il tuo testo>", "");
                                    ((Run)ins).Text = ((Run)ins).Text.Replace("<Fai click ed inserisci il tuo testo", "");
                                }
                            }
                        }
                    }
                    // Text elements not marked as bordered get a transparent border brush.
                    if (RTB.isBorder == false)
                        RTB.BorderBrush = new SolidColorBrush(Colors.Transparent);
                }

                // PDF elements lose their border, switch to page state and rebuild Child from
                // GetFixedPage, with IsServer passed through.
                if (ui.Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoPDF))
                {
                    ((CalroBex.VisualElement.ElementoPDF)ui.Children[i]).BorderThickness = new Thickness(0);

                    ((CalroBex.VisualElement.ElementoPDF)ui.Children[i]).Stato = ElementoPDF.IStato.Pagina;
                    ((CalroBex.VisualElement.ElementoPDF)ui.Children[i]).Child = ((CalroBex.VisualElement.ElementoPDF)ui.Children[i]).GetFixedPage(IsServer);
                }

                try
                {
                    if (ui.Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoImage))
                    {
                        // The image is reloaded from its current source URI. OnLoad caching reads
                        // the whole image during EndInit, and IgnoreColorProfile skips embedded
                        // colour profiles. Freezing afterwards makes the bitmap read-only and
                        // usable across threads. Source must be a BitmapImage; any other type
                        // makes the cast throw and ends up in the catch.
                        Uri s = new Uri(((BitmapImage)((CalroBex.VisualElement.ElementoImage)(ui.Children[i])).Source).ToString(), UriKind.RelativeOrAbsolute);
                        var bi = new BitmapImage();
                        bi.BeginInit();
                        bi.UriSource = s;
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                        bi.EndInit();
                        //download mi faceva fare l'upload rallentando tutto 
                        if (bi.CanFreeze == true)
                        {
                            bi.Freeze();
                        }
                        CalroBex.VisualElement.ElementoImage img = (CalroBex.VisualElement.ElementoImage)(ui.Children[i]);
                        ((CalroBex.VisualElement.ElementoImage)(ui.Children[i])).Stretch = Stretch.Fill;
                        ((CalroBex.VisualElement.ElementoImage)(ui.Children[i])).Source = bi;
                    }
                }
                catch
                {
                    // The failure is reported with a code, and the loop goes on to the next checks
                    // for the same child. The element keeps its original source.
                    MessageBox.Show("Comunicare codice errore=-1900");
                    //Dialogo di errore
                }

                try
                {
                    if (ui.Children[i].GetType() == typeof(CalroBex.VisualElement.GenericContainer))
                    {
                        var ct = (CalroBex.VisualElement.GenericContainer)ui.Children[i];
                        if (ct.Type == GenericContainerType.Image)
                        {
                            // An image container takes its content element's size before that
                            // content's bitmap is reloaded. Image content here gets Stretch
                            // Uniform, unlike direct ElementoImage children, which use Fill.
                            ct.Width = ct.ContentElement.Width;
                            ct.Height = ct.ContentElement.Height;

                            // Only ElementoImage and ElementoContainer contents carry a bitmap,
                            // and the uri is taken from whichever of the two the content is.
                            String uri = "";
                            if (ct.ContentElement is CalroBex.VisualElement.ElementoImage)
                                uri = ((BitmapImage)((CalroBex.VisualElement.ElementoImage)(ct.ContentElement)).Source).ToString();
                            if (ct.ContentElement is CalroBex.VisualElement.ElementoContainer)
                                uri = ((BitmapImage)((CalroBex.VisualElement.ElementoContainer)(ct.ContentElement)).Source).ToString();

                            Uri s = new Uri(uri, UriKind.RelativeOrAbsolute);
                            var bi = new BitmapImage();
                            bi.BeginInit();
                            bi.UriSource = s;
                            bi.CacheOption = BitmapCacheOption.OnLoad;
                            bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                            bi.EndInit();
                            //download mi faceva fare l'upload rallentando tutto
                            if (bi.CanFreeze == true)
                            {
                                bi.Freeze();
                            }
                            if (ct.ContentElement is CalroBex.VisualElement.ElementoImage)
                            {
                                ((CalroBex.VisualElement.ElementoImage)(ct.ContentElement)).Stretch = Stretch.Uniform;
                                ((CalroBex.VisualElement.ElementoImage)(((CalroBex.VisualElement.GenericContainer)(ui.Children[i])).ContentElement)).Source = bi;
                            }
                            if (ct.ContentElement is CalroBex.VisualElement.ElementoContainer)
                            {
                                ((CalroBex.VisualElement.ElementoContainer)(((CalroBex.VisualElement.GenericContainer)(ui.Children[i])).ContentElement)).Source = bi;
                            }
                        }
                        else
                            if (ct.Type == GenericContainerType.Text)
                            {
                                ((RichTextBox)((CalroBex.VisualElement.GenericContainer)(ui.Children[i])).ContentElement).BorderBrush = new SolidColorBrush(Colors.Transparent);
                                ((RichTextBox)((CalroBex.VisualElement.GenericContainer)(ui.Children[i])).ContentElement).BorderThickness = new Thickness(0);
                                // Text containers lose their border and get the same placeholder
                                // clean-up, but each placeholder becomes a single space instead of
                                // nothing.
                                var qr = ((RichTextBox)((CalroBex.VisualElement.GenericContainer)(ui.Children[i])).ContentElement).Document.Blocks.ToList();
                                for (int e = 0; e < qr.Count; e++)
                                {
                                    if (qr[e] is Paragraph)
                                    {
                                        var qr2 = ((Paragraph)qr[e]).Inlines.ToList();
                                        for (int u = 0; u < qr2.Count; u++)
                                        {
                                            if (qr2[u] is Run)
                                            {
                                                ((Run)qr2[u]).Text = ((Run)qr2[u]).Text.Replace("<Fai doppio click ed inserisci il tuo testo>", " ");
                                                ((Run)qr2[u]).Text = ((Run)qr2[u]).Text.Replace("<Fai doppio click ed inserisci il tuo testo", " ");
                                                ((Run)qr2[u]).Text = ((Run)qr2[u]).Text.Replace("Fai doppio click ed inserisci il tuo testo>", " ");
                                                ((Run)qr2[u]).Text = ((Run)qr2[u]).Text.Replace("<Fai click ed inserisci il tuo testo>", " ");
                                                ((Run)qr2[u]).Text = ((Run)qr2[u]).Text.Replace("<Fai click ed inserisci il tuo testo", " ");
                                                ((Run)qr2[u]).Text = ((Run)qr2[u]).Text.Replace("Fai click ed inserisci il tuo testo>", " ");
                                            }
                                        }
                                    }
                                }
                            }
                    }
                }
                catch
                {
                    MessageBox.Show("Comunicare codice errore=-1200");
                    //Dialogo di errore
                }

                // Direct ElementoContainer children are reloaded the same way, without
                // IgnoreColorProfile and outside any try block, so a failure here reaches the
                // caller.
                if (ui.Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoContainer))
                {
                    Uri s = new Uri(((BitmapImage)((CalroBex.VisualElement.ElementoContainer)(ui.Children[i])).Source).ToString(), UriKind.RelativeOrAbsolute);
                    var bi = new BitmapImage();
                    bi.BeginInit();
                    bi.UriSource = s;
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.EndInit();
                    //download mi faceva fare l'upload rallentando tutto
                    if (bi.CanFreeze == true)
                    {
                        bi.Freeze();
                    }
                    ((CalroBex.VisualElement.ElementoContainer)(ui.Children[i])).Source = bi;
                }


                // Background graphics are clipped to their bounds. With Reflection on, child 1 is
                // taken out, stripped of its effect and margin, and set at the top of a new white
                // canvas that carries the Pioggia shader effect. That canvas is added to ui behind
                // other content with ZIndex -1. Without Reflection, child 1 is simply removed.
                if (ui.Children[i].GetType() == typeof(TorvoLin.GraficheElement.GraficaSfondo))
                {
                    TorvoLin.GraficheElement.GraficaSfondo ct = (TorvoLin.GraficheElement.GraficaSfondo)ui.Children[i];
                    ct.ClipToBounds = true;
                    if (ct.Reflection)
                    {
                        Canvas cRef = new Canvas();
                        Border br = ct.GetChild(1);
                        ct.RemoveChild(1);
                        br.Effect = null;
                        br.Margin = new Thickness(0f);
                        Canvas.SetTop(br, 0f);
                        cRef.Children.Add(br);
                        cRef.Background = new SolidColorBrush(Colors.White);
                        cRef.Effect = new ShaderEffectLibrary.Pioggia();
                        // The reflection canvas is appended to ui while the loop runs. The loop
                        // re-reads Children.Count, so it reaches this canvas later and, since it
                        // is a plain Canvas, moves it to Pagina as well.
                        ui.Children.Add(cRef);
                        Panel.SetZIndex(cRef, -1);
                        // Offsets the reflection by half the child's height minus 12; a child 200
                        // high puts it at top 88.
                        Canvas.SetTop(cRef, (br.Height / 2) - 12);
                    }
                    else
                        ct.RemoveChild(1);
                }

                if (ui.Children[i].GetType() == typeof(System.Windows.Shapes.Rectangle))
                {
                    // Helper shapes and layout borders with these tags, and lock elements, are
                    // skipped and so stay on ui instead of moving to the returned canvas.
                    if (((System.Windows.Shapes.Rectangle)ui.Children[i]).Tag != null && (((System.Windows.Shapes.Rectangle)ui.Children[i]).Tag.ToString() == "@srvCroc" || ((System.Windows.Shapes.Rectangle)ui.Children[i]).Tag.ToString() == "@srvShape" || ((System.Windows.Shapes.Rectangle)ui.Children[i]).Tag.ToString() == "@sysShape"))
                    {
                        continue;
                    }
                }

                if (ui.Children[i].GetType() == typeof(System.Windows.Controls.Border))
                {
                    if (((Border)ui.Children[i]).Tag != null && ((Border)ui.Children[i]).Tag.ToString() == "@srvLays")
                    {
                        continue;
                    }
                }


                if (ui.Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoLock))
                {
                    continue;
                }

                // Children are collected here and moved after the loop, because removing them
                // inside the loop would shift the indices being walked.
                listRemove.Add((FrameworkElement)ui.Children[i]);
            }
            foreach (FrameworkElement elemento in listRemove)
            {
                ui.Children.Remove(elemento);
                Pagina.Children.Add(elemento);
            }
            return Pagina;
        }

        /// <summary>
        /// Builds a one-page FixedDocument for a cover, with the page size taken from
        /// dimensioneCopertina in centimetres; 42 cm wide gives 42 * 96 / 2.54 ≈ 1587.4 units. The
        /// children of ui are prepared much as in GetCanvasCopertina, and each image reload has its
        /// own caught error code. Text is cleared only when its whole trimmed content equals the
        /// single-click placeholder. The prepared children move onto the page, while tagged helpers
        /// and lock elements stay on ui.
        /// </summary>
        static FixedDocument CreateReport(Boolean IsServer, Canvas ui, System.Drawing.SizeF dimensioneCopertina)
        {
            // Create the new report document.
            FixedDocument report = new FixedDocument();

            PageContent pageContent = new PageContent();
            FixedPage page1 = new FixedPage();
            //210mm / 25.4 * 96 = WidthPage in double.
            page1.Width = (dimensioneCopertina.Width * 96) / 2.54;
            page1.Height = (dimensioneCopertina.Height * 96) / 2.54;

            Canvas Pagina = new Canvas();

            List<FrameworkElement> listRemove = new List<FrameworkElement>();
            for (int i = 0; i < ui.Children.Count; i++)
            {
                if (ui.Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoTesto))
                {
                    var RTB = (CalroBex.VisualElement.ElementoTesto)ui.Children[i];
                    TextRange tr = new TextRange(RTB.Document.ContentStart, RTB.Document.ContentEnd);
                    // Only an exact match of the trimmed text is cleared; a placeholder mixed with
                    // other text stays.
                    if (tr.Text.Trim() == "<Fai click ed inserisci il tuo testo>")
                        tr.Text = "";

                    if (RTB.isBorder == false)
                        RTB.BorderBrush = new SolidColorBrush(Colors.Transparent);
                }

                if (ui.Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoPDF))
                {
                    ((CalroBex.VisualElement.ElementoPDF)ui.Children[i]).BorderThickness = new Thickness(0);

                    ((CalroBex.VisualElement.ElementoPDF)ui.Children[i]).Stato = ElementoPDF.IStato.Pagina;
                    ((CalroBex.VisualElement.ElementoPDF)ui.Children[i]).Child = ((CalroBex.VisualElement.ElementoPDF)ui.Children[i]).GetFixedPage(IsServer);
                }

                try
                {
                    if (ui.Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoImage))
                    {
                        Uri s = new Uri(((BitmapImage)((CalroBex.VisualElement.ElementoImage)(ui.Children[i])).Source).ToString(), UriKind.RelativeOrAbsolute);
                        var bi = new BitmapImage();
                        bi.BeginInit();
                        bi.UriSource = s;
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                        bi.EndInit();
                        //download mi faceva fare l'upload rallentando tutto
                        if (bi.CanFreeze == true)
                        {
                            bi.Freeze();
                        }
                        CalroBex.VisualElement.ElementoImage img = (CalroBex.VisualElement.ElementoImage)(ui.Children[i]);
                        ((CalroBex.VisualElement.ElementoImage)(ui.Children[i])).Stretch = Stretch.Fill;
                        ((CalroBex.VisualElement.ElementoImage)(ui.Children[i])).Source = bi;
                    }
                }
                catch
                {
                    MessageBox.Show("Comunicare codice errore=-1300");
                    //Dialogo di errore
                }

                try
                {
                    if (ui.Children[i].GetType() == typeof(CalroBex.VisualElement.GenericContainer))
                    {
                        var ct = (CalroBex.VisualElement.GenericContainer)ui.Children[i];
                        // Only image containers are handled here; text containers keep their
                        // border and their placeholder text.
                        if (ct.Type == GenericContainerType.Image)
                        {
                            ct.Width = ct.ContentElement.Width;
                            ct.Height = ct.ContentElement.Height;

                            String uri = "";
                            if (ct.ContentElement is CalroBex.VisualElement.ElementoImage)
                                uri = ((BitmapImage)((CalroBex.VisualElement.ElementoImage)(ct.ContentElement)).Source).ToString();
                            if (ct.ContentElement is CalroBex.VisualElement.ElementoContainer)
                                uri = ((BitmapImage)((CalroBex.VisualElement.ElementoContainer)(ct.ContentElement)).Source).ToString();

                            Uri s = new Uri(uri, UriKind.RelativeOrAbsolute);
                            var bi = new BitmapImage();
                            bi.BeginInit();
                            bi.UriSource = s;
                            bi.CacheOption = BitmapCacheOption.OnLoad;
                            bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                            bi.EndInit();
                            //download mi faceva fare l'upload rallentando tutto
                            if (bi.CanFreeze == true)
                            {
                                bi.Freeze();
                            }
                            if (ct.ContentElement is CalroBex.VisualElement.ElementoImage)
                            {
                                ((CalroBex.VisualElement.ElementoImage)(ct.ContentElement)).Stretch = Stretch.Uniform;
                                ((CalroBex.VisualElement.ElementoImage)(((CalroBex.VisualElement.GenericContainer)(ui.Children[i])).ContentElement)).Source = bi;
                            }

                            if (ct.ContentElement is CalroBex.VisualElement.ElementoContainer)
                            {
                                ((CalroBex.VisualElement.ElementoContainer)(((CalroBex.VisualElement.GenericContainer)(ui.Children[i])).ContentElement)).Source = bi;
                            }
                        }
                    }
                }
                catch
                {
                    MessageBox.Show("Comunicare codice errore=-1400");
                    //Dialogo di errore
                }

                try
                {
                    if (ui.Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoContainer))
                    {
                        Uri s = new Uri(((BitmapImage)((CalroBex.VisualElement.ElementoContainer)(ui.Children[i])).Source).ToString(), UriKind.RelativeOrAbsolute);
                        var bi = new BitmapImage();
                        bi.BeginInit();
                        bi.UriSource = s;
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                        bi.EndInit();
                        //download mi faceva fare l'upload rallentando tutto
                        if (bi.CanFreeze == true)
                        {
                            bi.Freeze();
                        }
                        ((CalroBex.VisualElement.ElementoContainer)(ui.Children[i])).Source = bi;
                    }
                }
                catch
                {
                    MessageBox.Show("Comunicare codice errore=-1500");
                    //Dialogo di errore
                }

                if (ui.Children[i].GetType() == typeof(TorvoLin.GraficheElement.GraficaSfondo))
                {
                    TorvoLin.GraficheElement.GraficaSfondo ct = (TorvoLin.GraficheElement.GraficaSfondo)ui.Children[i];
                    ct.ClipToBounds = true;
                    if (ct.Reflection)
                    {
                        Canvas cRef = new Canvas();
                        Border br = ct.GetChild(1);
                        ct.RemoveChild(1);
                        br.Effect = null;
                        br.Margin = new Thickness(0f);
                        Canvas.SetTop(br, 0f);
                        cRef.Children.Add(br);
                        cRef.Background = new SolidColorBrush(Colors.White);
                        cRef.Effect = new ShaderEffectLibrary.Pioggia();
                        // As in GetCanvasCopertina, the loop later reaches the reflection canvas
                        // added here and moves it to the page.
                        ui.Children.Add(cRef);
                        Panel.SetZIndex(cRef, -1);
                        Canvas.SetTop(cRef, (br.Height / 2) - 12);
                    }
                    else
                        ct.RemoveChild(1);
                }

                if (ui.Children[i].GetType() == typeof(System.Windows.Shapes.Rectangle))
                {
                    if (((System.Windows.Shapes.Rectangle)ui.Children[i]).Tag != null && (((System.Windows.Shapes.Rectangle)ui.Children[i]).Tag.ToString() == "@srvCroc" || ((System.Windows.Shapes.Rectangle)ui.Children[i]).Tag.ToString() == "@srvShape" || ((System.Windows.Shapes.Rectangle)ui.Children[i]).Tag.ToString() == "@sysShape"))
                    {
                        continue;
                    }
                }

                if (ui.Children[i].GetType() == typeof(System.Windows.Controls.Border))
                {
                    if (((Border)ui.Children[i]).Tag != null && ((Border)ui.Children[i]).Tag.ToString() == "@srvLays")
                    {
                        continue;
                    }
                }

                if (ui.Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoLock))
                {
                    continue;
                }


                listRemove.Add((FrameworkElement)ui.Children[i]);
            }
            foreach (FrameworkElement elemento in listRemove)
            {
                ui.Children.Remove(elemento);
                Pagina.Children.Add(elemento);
            }
            // The canvas becomes the page's only child, and the page is attached to PageContent
            // through IAddChild.
            page1.Children.Add(Pagina);
            ((IAddChild)pageContent).AddChild(page1);
            report.Pages.Add(pageContent);

            return (report);
        }
        /// <summary>
        /// Wraps ready canvases in a FixedDocument, one FixedPage each. The size read from the
        /// canvas is overwritten by dimensione in centimetres, so every page gets the same size.
        /// Children are prepared in place: WordBox items get TransformForPrint, lock backgrounds
        /// turn transparent, placeholder-only text is cleared, and bitmaps are reloaded and frozen.
        /// PDF elements only lose their border; their Child is not rebuilt here.
        /// </summary>
        static FixedDocument CreateReport(List<UIElement> canvasPagine, System.Drawing.SizeF dimensione)
        {
            FixedDocument report = new FixedDocument();

            foreach (UIElement canvasPagina in canvasPagine)
            {
                ((Canvas)canvasPagina).Margin = new Thickness(0);
                // Create the page content and add it to the report. Set properties on the FixedPage.
                PageContent pageContent = new PageContent();
                FixedPage page = new FixedPage();

                page.Width = ((Canvas)canvasPagina).Width;
                page.Height = ((Canvas)canvasPagina).Height;

                //210mm / 25.4 * 96 = WidthPage in double.
                page.Width = (dimensione.Width * 96) / 2.54;
                page.Height = (dimensione.Height * 96) / 2.54;


                for (int i = 0; i < ((Canvas)canvasPagina).Children.Count; i++)
                {
                    // TransformForPrint receives the canvas's own Width and Height, not the page
                    // size set above.
                    if (((Canvas)canvasPagina).Children[i].GetType() == typeof(CalroBex.VisualElement.WordBox))
                    {
                        ((CalroBex.VisualElement.WordBox)(((Canvas)canvasPagina).Children[i])).TransformForPrint(new System.Windows.Size(((Canvas)canvasPagina).Width, ((Canvas)canvasPagina).Height));
                    }

                    if (((Canvas)canvasPagina).Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoLock))
                    {
                        ((CalroBex.VisualElement.ElementoLock)(((Canvas)canvasPagina).Children[i])).Background = new SolidColorBrush(Colors.Transparent);
                    }

                    if (((Canvas)canvasPagina).Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoTesto))
                    {
                        var RTB = (CalroBex.VisualElement.ElementoTesto)((Canvas)canvasPagina).Children[i];
                        TextRange tr = new TextRange(RTB.Document.ContentStart, RTB.Document.ContentEnd);
                        if (tr.Text.Trim() == "<Fai click ed inserisci il tuo testo>")
                            tr.Text = "";
                        if (RTB.isBorder == false)
                            RTB.BorderBrush = new SolidColorBrush(Colors.Transparent);
                    }

                    // PDF elements here keep their current Child and state; only the border is
                    // removed.
                    if (((Canvas)canvasPagina).Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoPDF))
                    {
                        ((CalroBex.VisualElement.ElementoPDF)((Canvas)canvasPagina).Children[i]).BorderThickness = new Thickness(0);
                    }

                    try
                    {
                        if (((Canvas)canvasPagina).Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoImage))
                        {
                            Uri s = new Uri(((BitmapImage)((CalroBex.VisualElement.ElementoImage)(((Canvas)canvasPagina).Children[i])).Source).ToString(), UriKind.RelativeOrAbsolute);
                            var bi = new BitmapImage();
                            bi.BeginInit();
                            bi.UriSource = s;
                            bi.CacheOption = BitmapCacheOption.OnLoad;
                            bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                            bi.EndInit();
                            //download mi faceva fare l'upload rallentando tutto
                            if (bi.CanFreeze == true)
                            {
                                bi.Freeze();
                            }
                            ((CalroBex.VisualElement.ElementoImage)(((Canvas)canvasPagina).Children[i])).Stretch = Stretch.Uniform;
                            ((CalroBex.VisualElement.ElementoImage)(((Canvas)canvasPagina).Children[i])).Source = bi;
                        }
                    }
                    catch
                    {
                        MessageBox.Show("Comunicare codice errore=-1600");
                        //Dialogo di errore
                    }

                    if (((Canvas)canvasPagina).Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoContainer))
                    {
                        Uri s = new Uri(((BitmapImage)((CalroBex.VisualElement.ElementoContainer)(((Canvas)canvasPagina).Children[i])).Source).ToString(), UriKind.RelativeOrAbsolute);
                        var bi = new BitmapImage();
                        bi.BeginInit();
                        bi.UriSource = s;
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.EndInit();
                        //download mi faceva fare l'upload rallentando tutto
                        if (bi.CanFreeze == true)
                        {
                            bi.Freeze();
                        }
                        ((CalroBex.VisualElement.ElementoContainer)(((Canvas)canvasPagina).Children[i])).Source = bi;
                    }


                    if (((Canvas)canvasPagina).Children[i].GetType() == typeof(TorvoLin.GraficheElement.GraficaSfondo))
                    {
                        TorvoLin.GraficheElement.GraficaSfondo ct = (TorvoLin.GraficheElement.GraficaSfondo)((Canvas)canvasPagina).Children[i];
                        ct.ClipToBounds = true;
                        if (ct.Reflection)
                        {
                            Canvas cRef = new Canvas();
                            Border br = ct.GetChild(1);
                            ct.RemoveChild(1);
                            br.Effect = null;
                            br.Margin = new Thickness(0f);
                            Canvas.SetTop(br, 0f);
                            cRef.Children.Add(br);
                            cRef.Background = new SolidColorBrush(Colors.White);
                            cRef.Effect = new ShaderEffectLibrary.Pioggia();
                            ((Canvas)canvasPagina).Children.Add(cRef);
                            Panel.SetZIndex(cRef, -1);
                            Canvas.SetTop(cRef, (br.Height / 2) - 12);
                        }
                        else
                            ct.RemoveChild(1);
                    }
                }
                // The canvas is added directly as the page's child, so it must not already have a
                // visual parent.
                page.Children.Add((Canvas)canvasPagina);

                ((IAddChild)pageContent).AddChild(page);
                report.Pages.Add(pageContent);
            }
            return (report);
        }

        /// <summary>
        /// Turns each stored page into two FixedPages, left and right. Each page's XAML is built
        /// into a canvas in Miniature mode and split by Uielemen2to1 along the origin format's WT
        /// by HT area. Each half is scaled about its centre by the ratio of destination to origin
        /// WTS and HTS; origin WTS 20 with destination 30 gives a horizontal scale of 1.5.
        /// LogConversionePagina is cleared first and then receives the messages of every PDF
        /// element.
        /// </summary>
        static FixedDocument CreateReport(Boolean IsServer, List<PageBase> pages, CommonData.BookFormats.Formato formatoOrigine, CommonData.BookFormats.Formato formatoDestinazione)
        {
            LogConversionePagina.Clear();
            FixedDocument report = new FixedDocument();


            double Scalaw = formatoDestinazione.WTS / formatoOrigine.WTS;
            double Scalah = formatoDestinazione.HTS / formatoOrigine.HTS;

            foreach (PageBase p in pages)
            {
                // WT and HT are in centimetres; they are converted to 96-per-inch units and
                // rounded, so WT 21 gives 794.
                Rect rectTT = new Rect(0, 0, Math.Round(formatoOrigine.WT * 96 / 2.54), Math.Round(formatoOrigine.HT * 96 / 2.54));
                // When the canvas built from XAML is null, Uielemen2to1 returns null and this page
                // adds nothing to the report.
                List<System.Windows.UIElement> canvasPagine = Uielemen2to1((Canvas)TorvoLin.LibriElement.PageBaseManager.UIFrormXamlString(p.XAML, CalroBex.VisualElement.TypeShow.Miniature, p, IsServer), rectTT);

                if (canvasPagine != null)
                {
                    foreach (var canvasPagina in canvasPagine)
                    {

                        PageContent pageContent = new PageContent();
                        FixedPage page = new FixedPage();

                        page.Width = Math.Round(formatoOrigine.WT * 96 / 2.54);
                        page.Height = Math.Round(formatoOrigine.HT * 96 / 2.54);

                        ((Canvas)canvasPagina).RenderTransformOrigin = new Point(0.5, 0.5);
                        ((Canvas)canvasPagina).RenderTransform = new ScaleTransform(Scalaw, Scalah);

                        // Elements to drop are gathered during the walk and removed after it, so
                        // indices stay valid. RectToImage and TxtImage are always dropped;
                        // ElementoLock is dropped only when IsServer is true.
                        List<UIElement> listRemove = new List<UIElement>();
                        for (int i = 0; i < ((Canvas)canvasPagina).Children.Count; i++)
                        {

                            if (((Canvas)canvasPagina).Children[i].GetType() == typeof(CalroBex.VisualElement.RectToImage))
                            {
                                listRemove.Add(((Canvas)canvasPagina).Children[i]);
                            }

                            if (((Canvas)canvasPagina).Children[i].GetType() == typeof(CalroBex.VisualElement.TxtImage))
                            {
                                listRemove.Add(((Canvas)canvasPagina).Children[i]);
                            }


                            if (((Canvas)canvasPagina).Children[i].GetType() == typeof(CalroBex.VisualElement.WordBox))
                            {
                                ((WordBox)(((Canvas)canvasPagina).Children[i])).TransformForPrint(new System.Windows.Size(((Canvas)canvasPagina).Width, ((Canvas)canvasPagina).Height));
                            }




                            if (((Canvas)canvasPagina).Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoTesto))
                            {
                                var RTB = (CalroBex.VisualElement.ElementoTesto)((Canvas)canvasPagina).Children[i];
                                TextRange tr = new TextRange(RTB.Document.ContentStart, RTB.Document.ContentEnd);
                                if (tr.Text.Trim() == "<Fai click ed inserisci il tuo testo>")
                                    tr.Text = "";
                                if (RTB.isBorder == false)
                                    RTB.BorderBrush = new SolidColorBrush(Colors.Transparent);
                            }

                            if (((Canvas)canvasPagina).Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoLock))
                            {
                                ((CalroBex.VisualElement.ElementoLock)(((Canvas)canvasPagina).Children[i])).Background = new SolidColorBrush(Colors.Transparent);
                                // Lock elements always become transparent, and on the server they
                                // are also removed from the output.
                                if (IsServer)
                                    listRemove.Add(((Canvas)canvasPagina).Children[i]);
                            }
                            // PDF elements switch to page state and rebuild Child from
                            // GetFixedPage, which gives the left-half original a Child again after
                            // Uielemen2to1 cleared it. They then append their own conversion
                            // messages to the shared list.
                            if (((Canvas)canvasPagina).Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoPDF))
                            {
                                ((CalroBex.VisualElement.ElementoPDF)(((Canvas)canvasPagina).Children[i])).Stato = ElementoPDF.IStato.Pagina;
                                ((CalroBex.VisualElement.ElementoPDF)(((Canvas)canvasPagina).Children[i])).Child = ((CalroBex.VisualElement.ElementoPDF)(((Canvas)canvasPagina).Children[i])).GetFixedPage(IsServer);

                                ((CalroBex.VisualElement.ElementoPDF)(((Canvas)canvasPagina).Children[i])).LogConversionePagina.ForEach((string x) => LogConversionePagina.Add(x));
                                ((CalroBex.VisualElement.ElementoPDF)(((Canvas)canvasPagina).Children[i])).BorderBrush = new SolidColorBrush(Colors.Transparent);
                            }

                            try
                            {
                                if (((Canvas)canvasPagina).Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoImage))
                                {
                                    Uri s = new Uri(((BitmapImage)((CalroBex.VisualElement.ElementoImage)(((Canvas)canvasPagina).Children[i])).Source).ToString(), UriKind.RelativeOrAbsolute);
                                    var bi = new BitmapImage();
                                    bi.BeginInit();
                                    bi.UriSource = s;
                                    bi.CacheOption = BitmapCacheOption.OnLoad;
                                    bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                                    bi.EndInit();
                                    //download mi faceva fare l'upload rallentando tutto
                                    if (bi.CanFreeze == true)
                                    {
                                        bi.Freeze();
                                    }
                                    ((CalroBex.VisualElement.ElementoImage)(((Canvas)canvasPagina).Children[i])).Stretch = Stretch.Uniform;
                                    ((CalroBex.VisualElement.ElementoImage)(((Canvas)canvasPagina).Children[i])).Source = bi;
                                }
                            }
                            catch
                            {
                                MessageBox.Show("Comunicare codice errore=-1700");
                                //Dialogo di errore
                            }

                            // ElementoContainer reloads are not inside a try block here, so a
                            // failure stops the whole report.
                            if (((Canvas)canvasPagina).Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoContainer))
                            {
                                Uri s = new Uri(((BitmapImage)((CalroBex.VisualElement.ElementoContainer)(((Canvas)canvasPagina).Children[i])).Source).ToString(), UriKind.RelativeOrAbsolute);
                                var bi = new BitmapImage();
                                bi.BeginInit();
                                bi.UriSource = s;
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.EndInit();
                                //download mi faceva fare l'upload rallentando tutto
                                if (bi.CanFreeze == true)
                                {
                                    bi.Freeze();
                                }
                                ((CalroBex.VisualElement.ElementoContainer)(((Canvas)canvasPagina).Children[i])).Source = bi;
                            }


                            if (((Canvas)canvasPagina).Children[i].GetType() == typeof(TorvoLin.GraficheElement.GraficaSfondo))
                            {
                                TorvoLin.GraficheElement.GraficaSfondo ct = (TorvoLin.GraficheElement.GraficaSfondo)((Canvas)canvasPagina).Children[i];
                                ct.ClipToBounds = true;
                                if (ct.Reflection)
                                {
                                    Canvas cRef = new Canvas();
                                    Border br = ct.GetChild(1);
                                    ct.RemoveChild(1);
                                    br.Effect = null;
                                    br.Margin = new Thickness(0f);
                                    Canvas.SetTop(br, 0f);
                                    cRef.Children.Add(br);
                                    cRef.Background = new SolidColorBrush(Colors.White);
                                    cRef.Effect = new ShaderEffectLibrary.Pioggia();
                                    ((Canvas)canvasPagina).Children.Add(cRef);
                                    Panel.SetZIndex(cRef, -1);
                                    Canvas.SetTop(cRef, (br.Height / 2) - 12);
                                }
                                else
                                    ct.RemoveChild(1);
                            }
                        }
                        foreach (UIElement r in listRemove)
                        {
                            ((Canvas)canvasPagina).Children.Remove(r);
                        }

                        ((Canvas)canvasPagina).Width = rectTT.Width;
                        ((Canvas)canvasPagina).Height = rectTT.Height;

                        // The canvas is sized to the unscaled page rectangle before it joins the
                        // page; the ScaleTransform set above affects rendering only, not layout.
                        page.Children.Add((Canvas)canvasPagina);

                        ((IAddChild)pageContent).AddChild(page);
                        report.Pages.Add(pageContent);
                    }
                }
            }
            return report;
        }
        /// <summary>
        /// Prepares one stored page as canvases for image output. With twopage, the spread is split
        /// by Uielemen2to1 along a WT by HT rectangle. Without it, the whole page stays one canvas
        /// sized WD by HT. Each canvas gets the same scaling and element handling as CreateReport,
        /// plus placeholder removal in Run text and in text containers, and is then sized to the
        /// rectangle. LogConversionePagina is cleared first and refilled from the PDF elements.
        /// </summary>
        static List<System.Windows.UIElement> GetCanvasPage(Boolean IsServer, PageBase page, CommonData.BookFormats.Formato formatoOrigine, CommonData.BookFormats.Formato formatoDestinazione, bool twopage)
        {
            LogConversionePagina.Clear();
            double Scalaw = formatoDestinazione.WTS / formatoOrigine.WTS;
            double Scalah = formatoDestinazione.HTS / formatoOrigine.HTS;

            Rect rectTT = new Rect(0, 0, Math.Round(formatoOrigine.WT * 96 / 2.54), Math.Round(formatoOrigine.HT * 96 / 2.54));
            // Without the split, the rectangle's width comes from WD instead of WT.
            if (!twopage)
            {
                rectTT = new Rect(0, 0, Math.Round(formatoOrigine.WD * 96 / 2.54), Math.Round(formatoOrigine.HT * 96 / 2.54));
            }

            List<System.Windows.UIElement> canvasPagine;
            if (twopage)
            {
                canvasPagine = Uielemen2to1((Canvas)TorvoLin.LibriElement.PageBaseManager.UIFrormXamlString(page.XAML, CalroBex.VisualElement.TypeShow.Miniature, page, IsServer), rectTT);
            }
            else
            {
                canvasPagine = new List<UIElement>() { (Canvas)TorvoLin.LibriElement.PageBaseManager.UIFrormXamlString(page.XAML, CalroBex.VisualElement.TypeShow.Miniature, page, IsServer) };
            }

            // Only the split path can produce a null list, when the canvas built from XAML is
            // null; the caller then receives null.
            if (canvasPagine == null)
                return canvasPagine;
            foreach (Canvas canvasPagina in canvasPagine)
            {
                canvasPagina.RenderTransformOrigin = new Point(0.5, 0.5);
                canvasPagina.RenderTransform = new ScaleTransform(Scalaw, Scalah);

                List<UIElement> listRemove = new List<UIElement>();
                for (int i = 0; i < canvasPagina.Children.Count; i++)
                {
                    if (canvasPagina.Children[i].GetType() == typeof(CalroBex.VisualElement.RectToImage))
                    {
                        listRemove.Add(canvasPagina.Children[i]);
                    }

                    if (canvasPagina.Children[i].GetType() == typeof(CalroBex.VisualElement.TxtImage))
                    {
                        listRemove.Add(canvasPagina.Children[i]);
                    }

                    if (canvasPagina.Children[i].GetType() == typeof(CalroBex.VisualElement.WordBox))
                    {
                        ((WordBox)(canvasPagina.Children[i])).TransformForPrint(new System.Windows.Size(canvasPagina.Width, canvasPagina.Height));
                    }

                    if (canvasPagina.Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoTesto))
                    {
                        var RTB = (CalroBex.VisualElement.ElementoTesto)canvasPagina.Children[i];

                        foreach (Block blocco in RTB.Document.Blocks)
                        {
                            if (blocco is Paragraph)
                            {
                                foreach (Inline ins in ((Paragraph)blocco).Inlines)
                                {
                                    if (ins is Run)
                                    {
                                        ((Run)ins).Text = ((Run)ins).Text.Replace("<Fai doppio click ed inserisci il tuo testo>", "");
                                        ((Run)ins).Text = ((Run)ins).Text.Replace("Fai doppio click ed inserisci il tuo testo>", "");
                                        ((Run)ins).Text = ((Run)ins).Text.Replace("<Fai doppio click ed inserisci il tuo testo", "");
                                        ((Run)ins).Text = ((Run)ins).Text.Replace("<Fai click ed inserisci il tuo testo>", "");
                                        ((Run)ins).Text = ((Run)ins).Text.Replace("Fai click ed inserisci il tuo testo>", "");
                                        ((Run)ins).Text = ((Run)ins).Text.Replace("<Fai click ed inserisci il tuo testo", "");
                                    }
                                }
                            }
                        }
                        if (RTB.isBorder == false)
                            RTB.BorderBrush = new SolidColorBrush(Colors.Transparent);
                    }

                    if (canvasPagina.Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoLock))
                    {
                        ((CalroBex.VisualElement.ElementoLock)(canvasPagina.Children[i])).Background = new SolidColorBrush(Colors.Transparent);

                        if (IsServer)
                            listRemove.Add(canvasPagina.Children[i]);
                    }
                    if (canvasPagina.Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoPDF))
                    {
                        ((CalroBex.VisualElement.ElementoPDF)(canvasPagina.Children[i])).Stato = ElementoPDF.IStato.Pagina;
                        ((CalroBex.VisualElement.ElementoPDF)(canvasPagina.Children[i])).Child = ((CalroBex.VisualElement.ElementoPDF)(canvasPagina.Children[i])).GetFixedPage(IsServer);

                        ((CalroBex.VisualElement.ElementoPDF)(canvasPagina.Children[i])).LogConversionePagina.ForEach((string x) => LogConversionePagina.Add(x));
                        ((CalroBex.VisualElement.ElementoPDF)(canvasPagina.Children[i])).BorderBrush = new SolidColorBrush(Colors.Transparent);
                    }

                    try
                    {
                        if (canvasPagina.Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoImage))
                        {
                            Uri s = new Uri(((BitmapImage)((CalroBex.VisualElement.ElementoImage)(canvasPagina.Children[i])).Source).ToString(), UriKind.RelativeOrAbsolute);
                            var bi = new BitmapImage();
                            bi.BeginInit();
                            bi.UriSource = s;
                            bi.CacheOption = BitmapCacheOption.OnLoad;
                            bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                            bi.EndInit();
                            //download mi faceva fare l'upload rallentando tutto
                            if (bi.CanFreeze == true)
                            {
                                bi.Freeze();
                            }
                            ((CalroBex.VisualElement.ElementoImage)(canvasPagina.Children[i])).Stretch = Stretch.Uniform;
                            ((CalroBex.VisualElement.ElementoImage)(canvasPagina.Children[i])).Source = bi;
                        }
                    }
                    catch
                    {
                        MessageBox.Show("Comunicare codice errore=-1800");
                        //Dialogo di errore
                    }


                    if (canvasPagina.Children[i].GetType() == typeof(CalroBex.VisualElement.ElementoContainer))
                    {
                        Uri s = new Uri(((BitmapImage)((CalroBex.VisualElement.ElementoContainer)(canvasPagina.Children[i])).Source).ToString(), UriKind.RelativeOrAbsolute);
                        var bi = new BitmapImage();
                        bi.BeginInit();
                        bi.UriSource = s;
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.EndInit();
                        //download mi faceva fare l'upload rallentando tutto
                        if (bi.CanFreeze == true)
                        {
                            bi.Freeze();
                        }
                        ((CalroBex.VisualElement.ElementoContainer)(canvasPagina.Children[i])).Source = bi;
                    }

                    // Only text containers are handled here; images inside a GenericContainer are
                    // not reloaded by this method.
                    if (canvasPagina.Children[i].GetType() == typeof(CalroBex.VisualElement.GenericContainer))
                    {
                        var ct = (CalroBex.VisualElement.GenericContainer)canvasPagina.Children[i];
                        if (ct.Type == GenericContainerType.Text)
                        {
                            ((RichTextBox)((CalroBex.VisualElement.GenericContainer)(canvasPagina.Children[i])).ContentElement).BorderBrush = new SolidColorBrush(Colors.Transparent);
                            ((RichTextBox)((CalroBex.VisualElement.GenericContainer)(canvasPagina.Children[i])).ContentElement).BorderThickness = new Thickness(0);

                            var qr = ((RichTextBox)((CalroBex.VisualElement.GenericContainer)(canvasPagina.Children[i])).ContentElement).Document.Blocks.ToList();
                            for (int e = 0; e < qr.Count; e++)
                            {
                                if (qr[e] is Paragraph)
                                {
                                    var qr2 = ((Paragraph)qr[e]).Inlines.ToList();
                                    for (int u = 0; u < qr2.Count; u++)
                                    {
                                        if (qr2[u] is Run)
                                        {
                                            ((Run)qr2[u]).Text = ((Run)qr2[u]).Text.Replace("<Fai doppio click ed inserisci il tuo testo>", " ");
                                            ((Run)qr2[u]).Text = ((Run)qr2[u]).Text.Replace("<Fai doppio click ed inserisci il tuo testo", " ");
                                            ((Run)qr2[u]).Text = ((Run)qr2[u]).Text.Replace("Fai doppio click ed inserisci il tuo testo>", " ");
                                            ((Run)qr2[u]).Text = ((Run)qr2[u]).Text.Replace("<Fai click ed inserisci il tuo testo>", " ");
                                            ((Run)qr2[u]).Text = ((Run)qr2[u]).Text.Replace("<Fai click ed inserisci il tuo testo", " ");
                                            ((Run)qr2[u]).Text = ((Run)qr2[u]).Text.Replace("Fai click ed inserisci il tuo testo>", " ");
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (canvasPagina.Children[i].GetType() == typeof(TorvoLin.GraficheElement.GraficaSfondo))
                    {
                        TorvoLin.GraficheElement.GraficaSfondo ct = (TorvoLin.GraficheElement.GraficaSfondo)canvasPagina.Children[i];
                        ct.ClipToBounds = true;
                        if (ct.Reflection)
                        {
                            Canvas cRef = new Canvas();
                            Border br = ct.GetChild(1);
                            ct.RemoveChild(1);
                            br.Effect = null;
                            br.Margin = new Thickness(0f);
                            Canvas.SetTop(br, 0f);
                            cRef.Children.Add(br);
                            cRef.Background = new SolidColorBrush(Colors.White);
                            cRef.Effect = new ShaderEffectLibrary.Pioggia();
                            canvasPagina.Children.Add(cRef);
                            Panel.SetZIndex(cRef, -1);
                            Canvas.SetTop(cRef, (br.Height / 2) - 12);
                        }
                        else
                            ct.RemoveChild(1);
                    }
                }
                foreach (UIElement r in listRemove)
                {
                    canvasPagina.Children.Remove(r);
                }

                canvasPagina.Width = rectTT.Width;
                canvasPagina.Height = rectTT.Height;
            }

            return canvasPagine;
        }

        #endregion


        /// <summary>
        /// Renders a canvas to a PNG file at the given DPI. The pixel size is the canvas size in
        /// 96-per-inch units scaled to DPIProdotto and truncated; a canvas 800 wide at 300 DPI
        /// gives 2500 pixels. Width and Height must be set to real numbers, because they fix both
        /// the bitmap size and the arranged area. The output file is created, or overwritten if it
        /// exists.
        /// </summary>
        public static void SaveXpsPageToBitmap(Canvas canv, string pathFileOut, double DPIProdotto)
        {
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)(canv.Width * DPIProdotto / 96), (int)(canv.Height * DPIProdotto / 96), DPIProdotto, DPIProdotto, PixelFormats.Default);
            // Arrange runs before Render so the canvas has a layout even when it is not shown in a
            // window.
            canv.Arrange(new Rect(0, 0, canv.Width, canv.Height));
            rtb.Render(canv);

            BitmapEncoder crunchyBitmapEncoder = new PngBitmapEncoder();
            crunchyBitmapEncoder.Frames.Add(BitmapFrame.Create(rtb));
            using (FileStream fileName = new FileStream(pathFileOut, FileMode.Create, FileAccess.Write))
            {
                crunchyBitmapEncoder.Save(fileName);
                fileName.Flush();
            }
        }

        #region mehtod
        /// <summary>
        /// Reads a .wxml web project and renders each page into a PageBase whose XAML is the
        /// serialised canvas. Pages are translated by TraduttoreXml with the WEB composition
        /// manager. They are rendered by LoadPageFromWebIncisione when the product has CreaTextPNG
        /// set, or by LoadPageFromWebPage otherwise. They are then stored as XAML with state
        /// SavePagina and a size taken from the model's margins. The result holds body pages only
        /// and records which pages carry web effects.
        /// </summary>
        public static PagineLibro GetPagineLibroWeb(String fileXML)
        {
            var manager = new PyXmlTranslator.XmlTranslatorManager();
            var libtr = new TorvoLin.Composer.TraduttoreXml(fileXML);

            libtr.ManagerElement = new GarbeRel.ElementManager(GarbeRel.TipiComposizione.WEB);
            libtr.Load();

            var prodotto = libtr.GetProdotto();
            PagineLibro LibroPagine;
            int cont = 0;
            LibroPagine = new PagineLibro();
            if (LibroPagine.NucleoPage == null)
                LibroPagine.NucleoPage = new List<PageBase>();
            bool AddRisvoltoCopertina = false;

            double correzione = 1;

            foreach (var pagina in libtr.GetProdotto().Pagine)
            {
                // Format id 13834 forces 300 DPI on every page and scales the first page's model
                // sizes and object layouts by correzione, truncating to int. For example, a width
                // of 1000 becomes (int)(1000 * 1.075268817204301) = 1075.
                if (libtr.GetProdotto().IDFormato == 13834)
                {
                    pagina.Modello.DPI = 300;
                    correzione = 1.075268817204301;
                    if (cont == 0)
                    {
                        pagina.Modello.Width = (int)(pagina.Modello.Width * correzione);
                        pagina.Modello.WidthMargin = (int)(pagina.Modello.WidthMargin * correzione);
                        pagina.Modello.Height = (int)(pagina.Modello.Height * correzione);
                        pagina.Modello.HeightMargin = (int)(pagina.Modello.HeightMargin * correzione);
                        pagina.Modello.Width_RisvoltoInterno = (int)(pagina.Modello.Width_RisvoltoInterno * correzione);
                        pagina.Modello.Height_RisvoltoInterno = (int)(pagina.Modello.Height_RisvoltoInterno * correzione);

                        foreach (var oggetto in pagina.Oggetti)
                        {
                            oggetto.Layout.Left = (int)(oggetto.Layout.Left * correzione);
                            oggetto.Layout.Top = (int)(oggetto.Layout.Top * correzione);
                            oggetto.Layout.Width = (int)(oggetto.Layout.Width * correzione);
                            oggetto.Layout.Height = (int)(oggetto.Layout.Height * correzione);
                        }
                    }
                }
                // Every page after the first has its inner flap size set to zero, so only the
                // first page can carry it.
                if (cont > 0)
                {
                    pagina.Modello.Height_RisvoltoInterno = pagina.Modello.Width_RisvoltoInterno = 0;
                }
                // TranslateFromPagina runs before the CreaTextPNG defaults below are applied to
                // pagina.Modello.
                LibroPagine.NucleoPage.Add((PageBase)libtr.TranslateFromPagina(pagina));
                // UsaOffsetXY for the whole result comes from the first page only.
                if (cont == 0)
                    LibroPagine.UsaOffsetXY = pagina.Modello.UsaOffsetXY;

                bool risvoltointerno = false;
                System.Windows.Controls.Canvas cv = null;

                if (libtr.GetProdotto().CreaTextPNG)
                {
                    // For text-PNG products, a missing DPI defaults to 300 and missing margin
                    // sizes default to the page size before rendering.
                    if (pagina.Modello.DPI == 0)
                        pagina.Modello.DPI = 300;
                    if (pagina.Modello.WidthMargin == 0)
                        pagina.Modello.WidthMargin = pagina.Modello.Width;
                    if (pagina.Modello.HeightMargin == 0)
                        pagina.Modello.HeightMargin = pagina.Modello.Height;
                    cv = TorvoLin.LibriElement.PageBaseManager.LoadPageFromWebIncisione(pagina, pagina.Modello.DPI, out risvoltointerno);

                }
                else
                {
                    cv = TorvoLin.LibriElement.PageBaseManager.LoadPageFromWebPage(pagina, pagina.Modello.DPI, out risvoltointerno);
                }

                // Web effects are recorded per page as "page|effect-effect-;"; page 2 with effects
                // A and B appends "2|A-B-;". The filter already drops empty effects, so the flag
                // stays false only when every effect on the page is whitespace. In that case the
                // whole list, including earlier pages, is cleared and IsWebEffect is reset.
                var oggetti = pagina.Oggetti.Where(x => !string.IsNullOrEmpty(x.WebEffect)).ToList();
                if (oggetti.Count > 0)
                {
                    if (!LibroPagine.IsWebEffect)
                        LibroPagine.IsWebEffect = true;
                    if (string.IsNullOrEmpty(LibroPagine.ListaPagineWebEffect))
                        LibroPagine.ListaPagineWebEffect = "";

                    LibroPagine.ListaPagineWebEffect += cont.ToString() + "|";

                    bool exixstVerifycation = false;
                    foreach (var oggetto in oggetti)
                    {
                        if (!string.IsNullOrEmpty(oggetto.WebEffect) && oggetto.WebEffect.Trim() != "")
                        {
                            LibroPagine.ListaPagineWebEffect += oggetto.WebEffect + "-";
                            exixstVerifycation = true;
                        }
                    }
                    LibroPagine.ListaPagineWebEffect += ";";

                    if (!exixstVerifycation)
                    {
                        LibroPagine.ListaPagineWebEffect = "";
                        LibroPagine.IsWebEffect = false;
                    }
                }

                if (!AddRisvoltoCopertina)
                    AddRisvoltoCopertina = risvoltointerno;
                // The rendered canvas is serialised with XamlWriter, and the PageBase added above
                // receives the text as its content. The canvas is then disposed through
                // PageBaseManager.
                string xaml = System.Windows.Markup.XamlWriter.Save(cv);
                if (libtr.GetProdotto().IDFormato == 13834)
                {
                    LibroPagine.NucleoPage[LibroPagine.NucleoPage.Count - 1].Modello.DPI = 300;
                }
                LibroPagine.NucleoPage[LibroPagine.NucleoPage.Count - 1].XAML = xaml;
                LibroPagine.NucleoPage[LibroPagine.NucleoPage.Count - 1].PageStato = CalroBex.LibriElement.IStatoPage.SavePagina;
                // The stored page size is the model's margin size, not its bare size.
                LibroPagine.NucleoPage[LibroPagine.NucleoPage.Count - 1].Width = pagina.Modello.WidthMargin;
                LibroPagine.NucleoPage[LibroPagine.NucleoPage.Count - 1].Height = pagina.Modello.HeightMargin;
                TorvoLin.LibriElement.PageBaseManager.Dispose(cv);
                cont++;
            }
            return LibroPagine;

        }
        #endregion

        /// <summary>
        /// For ".wxml" files the pages are rendered and all returned as body pages. Other files
        /// are read as books and split into cover and body.
        /// </summary>
        public static PagineLibro GetPagineLibro(String fileXML, CommonData.InfoFormato formatoDestinazione)
        {
            // The extension test ignores case, so ".WXML" also takes the web path. Unlike
            // GetPagineLibroWeb, this path always renders with LoadPageFromWebPage and applies
            // neither format scaling nor web-effect tracking.
            if (new FileInfo(fileXML).Extension.ToLower() == ".wxml")
            {
                var libtr = new TorvoLin.Composer.TraduttoreXml(fileXML);

                libtr.ManagerElement = new GarbeRel.ElementManager(GarbeRel.TipiComposizione.WEB);
                libtr.Load();

                var prodotto = libtr.GetProdotto();
                PagineLibro LibroPagine;
                int cont = 0;
                LibroPagine = new PagineLibro();
                if (LibroPagine.NucleoPage == null)
                    LibroPagine.NucleoPage = new List<PageBase>();
                bool AddRisvoltoCopertina = false;
                foreach (var pagina in libtr.GetProdotto().Pagine)
                {
                    bool risvoltointerno = false;
                    System.Windows.Controls.Canvas cv = null;

                    LibroPagine.NucleoPage.Add((PageBase)libtr.TranslateFromPagina(pagina));

                    cv = TorvoLin.LibriElement.PageBaseManager.LoadPageFromWebPage(pagina, pagina.Modello.DPI, out risvoltointerno);

                    if (!AddRisvoltoCopertina)
                        AddRisvoltoCopertina = risvoltointerno;
                    string xaml = System.Windows.Markup.XamlWriter.Save(cv);
                    LibroPagine.NucleoPage[LibroPagine.NucleoPage.Count - 1].XAML = xaml;
                    LibroPagine.NucleoPage[LibroPagine.NucleoPage.Count - 1].PageStato = CalroBex.LibriElement.IStatoPage.SavePagina;
                    LibroPagine.NucleoPage[LibroPagine.NucleoPage.Count - 1].Width = pagina.Modello.WidthMargin;
                    LibroPagine.NucleoPage[LibroPagine.NucleoPage.Count - 1].Height = pagina.Modello.HeightMargin;
                    TorvoLin.LibriElement.PageBaseManager.Dispose(cv);
                    cont++;
                }
                // When any page reported an inner flap, a line with the project id and description
                // is appended to a text file in a fixed temporary folder, named from the current
                // year, month and day. That folder must exist, or FileStream throws.
                if (AddRisvoltoCopertina)
                {
                    StreamWriter sw = new StreamWriter(new FileStream("c:\\temp\\" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString() + ".txt", FileMode.OpenOrCreate, FileAccess.Write));
                    // OpenOrCreate starts at the beginning of an existing file, so seeking to the
                    // end makes the write append instead of overwriting earlier lines.
                    sw.BaseStream.Seek(0, SeekOrigin.End);
                    sw.WriteLine("Ordine con rotazione logica idprogetto " + libtr.GetProdotto().IDProject + " " + libtr.GetProdotto().DescProgetto);
                    sw.Flush();
                    sw.Close();
                }
                return LibroPagine;
            }
            else
            {
                // Other files are read as a book and split into cover and body by
                // formatoDestinazione, with no marker or font resolution.
                return GetPagineLibro(LibroManager.ReadFromXML(fileXML), formatoDestinazione);
            }
        }
        /// <summary>
        /// Full load path for printing. A .wxml file sets VersioneFile to 5 and goes to
        /// GetPagineLibroWeb, and the other arguments play no part. Any other file is read with
        /// ReadFromXML(fileXML, false), and its version is returned through VersioneFile. It is
        /// then processed in order: graphic markers resolved with funGrafica and the theme
        /// fallback, fonts moved to PathFontCache, photo markers resolved with function, and pages
        /// split into cover and body.
        /// </summary>
        public static PagineLibro GetPagineLibro(String fileXML, String PathFontCache, CommonData.InfoFormato formatoDestinazione, CommonData.GetPathPhotoFromID function, CommonData.GetPathGraficaFromID funGrafica, int ReplaceServer, ref int VersioneFile, String ReplaceTema)
        {
            CalroBex.LibriElement.Libro Libro = null;
            if (new FileInfo(fileXML).Extension.ToLower() == ".wxml")
            {
                VersioneFile = 5;
                return ServerPrinter.GetPagineLibroWeb(fileXML);
            }
            Libro = LibroManager.ReadFromXML(fileXML, false);
            VersioneFile = Libro.Versione;

            // The graphics marker is fixed here and differs from the photo markers returned by
            // GetMarker, so each scan finds only its own kind of id.
            ReplaceIdGraficaPath(Libro, "~grcpy", funGrafica, ReplaceServer, ReplaceTema);


            return GetPagineLibro(PathFontCache, Libro, formatoDestinazione, function);
        }

        /// <summary>
        /// String counterpart for one page. Graphic markers are resolved first; then the string
        /// GetPagineLibro overload resolves fonts and photo markers, with VersioneFile choosing the
        /// photo marker. A missing graphic file throws.
        /// </summary>
        public static String GetXamlCodificato(String XAML, String PathFontCache, CommonData.GetPathPhotoFromID function, CommonData.GetPathGraficaFromID funGrafica, int ReplaceServer, int VersioneFile)
        {
            ReplaceIdGraficaPath(ref XAML, "~grcpy", funGrafica, ReplaceServer);
            return GetPagineLibro(PathFontCache, XAML, function, VersioneFile);
        }

        /// <summary>
        /// Writes a processed copy of a book. fileXML is copied to fileoutput, and the book's
        /// graphics, fonts and photos are resolved. Every page is then loaded once through
        /// PageBaseManager.LoadPage with sync, and the result is saved over the copy. The method
        /// returns an empty string on success or the exception message on failure.
        /// </summary>
        public static String ElaboraPagineLibro(String fileXML, String PathFontCache, CommonData.InfoFormato formatoDestinazione, CommonData.GetPathPhotoFromID function, CommonData.GetPathGraficaFromID funGrafica, int ReplaceServer, ref int VersioneFile, ISyncManager sync, String fileoutput)
        {
            try
            {
                // File.Copy fails when fileoutput already exists, so the output path must be new;
                // that failure is returned as a message.
                File.Copy(fileXML, fileoutput);
                CalroBex.LibriElement.Libro Libro = LibroManager.ReadFromXML(fileXML, false);

                VersioneFile = Libro.Versione;

                ReplaceIdGraficaPath(Libro, "~grcpy", funGrafica, ReplaceServer);


                // The returned split is discarded; this call is made for the changes it applies to
                // the pages of Libro. No theme override is given here, so the theme branch relies
                // on the book's own TemaUsato.
                GetPagineLibro(PathFontCache, Libro, formatoDestinazione, function);

                foreach (var p in Libro.Pagine)
                {
                    TorvoLin.LibriElement.PageBaseManager.LoadPage(p, sync);
                }

                LibroManager.SaveToXML(fileoutput, Libro);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Resolves fonts and photos in place on the book, then splits it into cover and body.
        /// </summary>
        public static PagineLibro GetPagineLibro(String PathFontCache, CalroBex.LibriElement.Libro Libro, CommonData.InfoFormato formatoDestinazione, CommonData.GetPathPhotoFromID function)
        {

            try
            {
                // Any exception from the font step is swallowed, possibly leaving fonts rewritten
                // on some pages only.
                ReplaceFontFamilyPath(Libro, PathFontCache);
            }
            catch
            {

            }
            // Exceptions from the photo step, such as a non-numeric id, reach the caller.
            ReplaceIdFotoPath(Libro, function);

            return GetPagineLibro(Libro, formatoDestinazione);
        }

        /// <summary>
        /// Returns the resolved copy of XAML. Only the local copy is passed by reference, so the
        /// caller's string stays unchanged.
        /// </summary>
        public static String GetPagineLibro(String PathFontCache, String XAML, CommonData.GetPathPhotoFromID function, int Versione)
        {
            String _ret = XAML;
            try
            {
                ReplaceFontFamilyPath(ref _ret, PathFontCache);
            }
            catch
            {
            }
            ReplaceIdFotoPath(ref _ret, function, Versione);
            return _ret;
        }

        /// <summary>
        /// Creao il documento XPS relativo alla pagina di copertina (il parametro dimensione è fondamentale per originare il soffietto)
        /// </summary>
        public static System.IO.Stream CreaXPSCopertina(Boolean IsServer, System.Windows.Controls.Canvas Copertina, System.Drawing.SizeF dimensione)
        {
            // The FixedDocument is written into an XPS package built in memory, and the document
            // is closed before the package is disposed.
            var report = CreateReport(IsServer, Copertina, dimensione);
            Stream stream = new MemoryStream();
            using (var package = Package.Open(stream, FileMode.Create))
            {
                var doc = new XpsDocument(package);
                XpsDocument.CreateXpsDocumentWriter(doc).Write(report);
                doc.Close();
            }
            // Rewinds the stream so the caller reads or saves the XPS data from its start, for
            // example with SaveStreamToFile.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Creao uno stream in XPS delle pagine vuote in modo da effettuare la preview (Esempio CalroBex prima di visualizzare i preferiti)
        /// </summary>
        public static System.IO.Stream CreaXPSPagina(Boolean IsServer, PageBase Pagina)
        {
            // Wraps a single page in a list so that the multi-page path, with its two pages per
            // spread, is used.
            List<PageBase> pagine = new List<PageBase>();
            pagine.Add(Pagina);
            return (CreaXPSPagine(IsServer, pagine));
        }

        /// <summary>
        /// Creao uno stream in XPS delle pagine vuote in modo da effettuare la preview (Esempio CalroBex prima di visualizzare i preferiti) controllando il formato della prima pagina
        /// </summary>
        public static System.IO.Stream CreaXPSPagine(Boolean IsServer, List<PageBase> Pagine)
        {
            // The destination format is looked up from the first page's SuperficieCM, which is
            // also the origin, so the scale factors are 1. An empty list fails on Pagine[0].
            return (CreaXPSPagine(IsServer, Pagine, CommonData.BookFormats.GetFormato(CalroBex.LibriElement.H5Formati.TorvoLinFormati, Pagine[0].Modello.SuperficieCM)));
        }

        public static System.Windows.UIElement CreaJPGCopertina(Boolean IsServer, System.Windows.Controls.Canvas Copertina, System.Drawing.SizeF dimensione)
        {
            // Only prepares and returns the cover canvas; no file is written, and the caller
            // renders the canvas.
            return GetCanvasCopertina(IsServer, Copertina, dimensione);
        }
        public static System.Collections.Generic.List<System.Windows.UIElement> CreaJPGPagina(Boolean IsServer, PageBase Pagina, bool twopage)
        {
            // Origin and destination formats both come from the page's SuperficieCM, so the scale
            // factors are 1.
            CommonData.BookFormats.Formato f1 = CommonData.BookFormats.GetFormato(CalroBex.LibriElement.H5Formati.TorvoLinFormati, Pagina.Modello.SuperficieCM);
            return (GetCanvasPage(IsServer, Pagina, CommonData.BookFormats.GetFormato(CalroBex.LibriElement.H5Formati.TorvoLinFormati, Pagina.Modello.SuperficieCM), f1, twopage));
        }

        /// <summary>
        /// Renders a page to one or two image files. The page is loaded through
        /// PageBaseManager.LoadPage with a new SyncManager. An empty FileName list fails on
        /// FileName[0].
        /// </summary>
        public static void DrawJPGPagina(Boolean IsServer, PageBase Pagina, List<String> FileName)
        {
            CommonData.BookFormats.Formato f1 = CommonData.BookFormats.GetFormato(CalroBex.LibriElement.H5Formati.TorvoLinFormati, Pagina.Modello.SuperficieCM);
            var canvasPagina = TorvoLin.LibriElement.PageBaseManager.LoadPage(Pagina, new TorvoLin.Manager.SyncManager());
            // The drawing size is two format widths by one format height, the size of a full
            // spread.
            Size s = new Size(f1.WTS * 2, f1.HTS);
            // One name receives the whole spread. Otherwise, the first two names receive the left
            // and right halves, and any further names are ignored.
            if (FileName.Count == 1)
            {
                RenteTor.DrawManager.CanvasToImageFile(FileName[0], canvasPagina, s, s, 0, RenteTor.DrawManager.PageArea.All);
            }
            else
            {
                RenteTor.DrawManager.CanvasToImageFile(FileName[0], canvasPagina, s, s, 0, RenteTor.DrawManager.PageArea.Left);
                RenteTor.DrawManager.CanvasToImageFile(FileName[1], canvasPagina, s, s, 0, RenteTor.DrawManager.PageArea.Right);
            }
        }

        /// <summary>
        /// Builds the report for all pages in one FixedDocument and writes it through an
        /// XpsDocumentWriter into an in-memory package. The origin format comes from the first
        /// page, the destination from formato.
        /// </summary>
        public static System.IO.Stream CreaXPSPagine(Boolean IsServer, List<PageBase> Pagine, CommonData.BookFormats.Formato formato)
        {
            Stream stream = new MemoryStream();
            using (var package = Package.Open(stream, FileMode.Create))
            {
                var doc = new XpsDocument(package);
                var xpswri1 = XpsDocument.CreateXpsDocumentWriter(doc);
                FixedDocument report = CreateReport(IsServer, Pagine, CommonData.BookFormats.GetFormato(CalroBex.LibriElement.H5Formati.TorvoLinFormati, Pagine[0].Modello.SuperficieCM), formato);
                xpswri1.Write(report);
                doc.Close();
            }
            stream.Position = 0;
            return stream;
        }

        public static void CreaXPSPagine(Boolean IsServer, String path, List<PageBase> Pagine)
        {
            CreaXPSPagine(IsServer, path, Pagine, CommonData.BookFormats.GetFormato(CalroBex.LibriElement.H5Formati.TorvoLinFormati, Pagine[0].Modello.SuperficieCM));
        }
        /// <summary>
        /// Same as the stream version, but the package is created at path, replacing an existing
        /// file.
        /// </summary>
        public static void CreaXPSPagine(Boolean IsServer, String path, List<PageBase> Pagine, CommonData.BookFormats.Formato formato)
        {
            Stream stream = new MemoryStream();
            using (var package = Package.Open(path, FileMode.Create))
            {
                var doc = new XpsDocument(package);
                var xpswri1 = XpsDocument.CreateXpsDocumentWriter(doc);
                FixedDocument report = CreateReport(IsServer, Pagine, CommonData.BookFormats.GetFormato(CalroBex.LibriElement.H5Formati.TorvoLinFormati, Pagine[0].Modello.SuperficieCM), formato);
                xpswri1.Write(report);
                doc.Close();
            }
            stream.Position = 0;
        }
        public static System.IO.Stream CreaXPSPagine2(Boolean IsServer, String pathXPS, List<PageBase> Pagine)
        {
            return CreaXPSPagine2(IsServer, pathXPS, Pagine, CommonData.BookFormats.GetFormato(CalroBex.LibriElement.H5Formati.TorvoLinFormati, Pagine[0].Modello.SuperficieCM));
        }
        /// <summary>
        /// Writes each page separately through a visuals collator, so every FixedPage can carry its
        /// own PrintTicket. Each PageBase gives two canvases from Uielemen2to1, written from
        /// report.Pages[0] and [1] with a media size of formato WTS by HTS. The output goes to the
        /// file at pathXPS, and the method returns null.
        /// </summary>
        static System.IO.Stream CreaXPSPagine2(Boolean IsServer, String pathXPS, List<PageBase> Pagine, CommonData.BookFormats.Formato formato)
        {
            var writer = new XpsDocument(pathXPS, FileAccess.Write);
            var w = XpsDocument.CreateXpsDocumentWriter(writer);
            // This step is performed for allowing each page to have different clipping region. Default printing driver clips report to viewport (first page area in case of XpsDocumentWriter).
            var collator = w.CreateVisualsCollator();
            collator.BeginBatchWrite();


            // aa is reused to pass one page at a time to CreateReport.
            var aa = new List<PageBase>();
            var iPage = 0;
            try
            {
                foreach (var p in Pagine)
                {
                    aa.Clear();
                    aa.Add(p);
                    // The origin format always comes from the first page, including for later
                    // pages.
                    FixedDocument report = CreateReport(IsServer, aa, CommonData.BookFormats.GetFormato(CalroBex.LibriElement.H5Formati.TorvoLinFormati, Pagine[0].Modello.SuperficieCM), formato);

                    System.Printing.PrintTicket t1 = new PrintTicket();
                    // A new ticket is made for each page, so every written page states its own
                    // media size.
                    t1.PageMediaSize = new System.Printing.PageMediaSize(formato.WTS, formato.HTS);
                    collator.Write((report.Pages[0].Child.Children[0]), t1);

                    t1 = new PrintTicket();
                    t1.PageMediaSize = new System.Printing.PageMediaSize(formato.WTS, formato.HTS);
                    collator.Write((report.Pages[1].Child.Children[0]), t1);
                    iPage++;
                }
            }
            catch (Exception ex)
            {
                // iPage counts the spreads fully written, so it is also the zero-based index of
                // the page that failed. The original exception type is replaced by a plain
                // Exception carrying the message.
                throw new Exception(ex.Message + ". " + iPage.ToString());
            }

            // Ending the batch and closing the document complete the file; both are skipped when
            // an exception is thrown above.
            collator.EndBatchWrite();
            writer.Close();
            return null;
        }
        /// <summary>
        /// Builds an XPS stream for a whole book. The book is read, fonts and photos are resolved,
        /// and only the body pages (NucleoPage) are rendered. Graphic markers are not resolved on
        /// this path.
        /// </summary>
        public static System.IO.Stream Crea(Boolean IsServer, String fileXML, String PathFontCache, CommonData.InfoFormato formatoDestinazione, CommonData.GetPathPhotoFromID function)
        {
            // Formats are loaded from ListinoPath only when none are loaded yet, so later calls
            // reuse the loaded list.
            if (CalroBex.LibriElement.H5Formati.TorvoLinFormati.Count == 0)
                CalroBex.LibriElement.H5Formati.LoadTorvoLinFormati(ListinoPath);
            Libro Libro = LibroManager.ReadFromXML(fileXML);
            PagineLibro LibroPagine = GetPagineLibro(PathFontCache, Libro, formatoDestinazione, function);
            return CreaXPSPagine(IsServer, LibroPagine.NucleoPage);
        }

        /// <summary>
        /// Assegnazioni dei modelli di base a tutte le pagine passata con libro Pagine che contiene le pagine relative all'anteprima che si sta generando
        /// </summary>
        public static void SetModelsLibro(PagineLibro pagine, Nodo NodoOrigine)
        {
            // PagesByNodo takes these counters by reference. The first page of the list it returns
            // supplies the model for every page of pagine whose Tipo is not Copertine, and an
            // empty result fails on rpages[0].
            int tot = 0;
            int oddPages = 0;
            int fullPages = 0;
            var rpages = LibroManager.PagesByNodo(NodoManager.getPagesByNodo(NodoOrigine), ref tot, ref oddPages, ref fullPages, false);
            foreach (var p in pagine.NucleoPage)
            {
                if (p.Tipo != BaseType.Copertine)
                {
                    p.Modello = rpages[0].Modello;
                }
            }
        }
        /// <summary>
        /// Splits a book into cover and body. With the Default cover type there is no cover and
        /// every page is body; otherwise page 0 is the cover and the rest is body. For example, a
        /// 10-page book gives one cover and 9 body pages.
        /// </summary>
        private static PagineLibro GetPagineLibro(Libro Libro, CommonData.InfoFormato formatoDestinazione)
        {
            PagineLibro LibroPagine = new PagineLibro();
            // In the non-default case an empty book fails on Libro.Pagine[0].
            if (formatoDestinazione.TipoCopertina == CommonData.tagTipoCopertina.Default)
            {
                LibroPagine.CopertinaPage = null;
                LibroPagine.NucleoPage = new List<PageBase>();
                for (int i = 0; i < Libro.Pagine.Count; i++)
                {
                    LibroPagine.NucleoPage.Add(Libro.Pagine[i]);
                }
            }
            else
            {
                LibroPagine.CopertinaPage = Libro.Pagine[0];
                LibroPagine.NucleoPage = new List<PageBase>();
                for (int i = 1; i < Libro.Pagine.Count; i++)
                {
                    LibroPagine.NucleoPage.Add(Libro.Pagine[i]);
                }
            }
            return LibroPagine;
        }
    }
}
