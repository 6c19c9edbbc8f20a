/*
 * Builds the Libro book model from price-list nodes, saves and reloads it, and exports page
 * previews to XPS. LibroManager reads the chosen format node from a NodoManager and fills a Libro
 * with a cover and pages sized in centimetres. It saves the Libro to files as DES-encrypted XML,
 * or to an unencrypted memory stream. Reading a Libro back falls back to revision files when the
 * main file fails to deserialize. In memory the cover may sit at Pagine[0]: ReadFromXML inserts it
 * there, and every save method removes it first, so the serialized list holds pages only.
 * Salvataggi runs saves and preview exports on background threads that share static thread,
 * counter and log fields.
 */
namespace CalroBex.LibriElement
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using CommonData;
    using TorvoLin.LibriElement;
    using CalroBex;
    using IxtaVo;

    /// <summary>
    /// Stateless apart from two static fields, so every caller in the process shares NodoOrigine
    /// and UltimoErrore.
    /// </summary>
    public static class LibroManager
    {
        /// <summary>
        /// Format node of the most recent CreateLibro call; each call overwrites it, so overlapping
        /// calls on different threads would read each other's node.
        /// </summary>
        private static NodoValueFormatoInfo NodoOrigine;
        /// <summary>
        /// Last failure recorded by the save methods, which set IdErrore to 2 and copy the
        /// exception message; a later success does not reset it, so read it only after a false or
        /// null result.
        /// </summary>
        public static Errore UltimoErrore = new Errore { IdErrore = 0, Descrizione = "Tutto OK" };

        /// <summary>
        /// Looks up the format node, copies its header fields into a new Libro, then builds the
        /// cover and page list from the node's children and applies any per-page size overrides;
        /// returns null when the format id is not in the price list.
        /// </summary>
        public static Libro CreateLibro(NodoManager listino, int idFormato, bool IsBRIVOBEX, bool RuotaMisure, Nodo Copertina, List<CommonData.Libro.OverridePage> OverrideSizePages)
        {
            Nodo ndFormato = listino.GetNodoByFormato(idFormato);
            if (ndFormato == null)
            {
                return null;
            }
            // The node returned for a format is expected to be a NodoValueFormatoInfo; any other
            // node type makes this cast throw InvalidCastException.
            NodoOrigine = (NodoValueFormatoInfo)ndFormato;


            ProductInfo render = listino.GetRenderProduct(ndFormato, IsBRIVOBEX);
            // VersioneClient joins the IxtaVo version id and this assembly's version with " - ",
            // recording which client built the book.
            Libro libro = new Libro { VersioneClient = IxtaVo.Utility.GetIDVersione() + " - " + Assembly.GetExecutingAssembly().GetName().Version.ToString(), Formato = NodoOrigine.Formato, Titolo = NodoOrigine.DescBreve, Nome = NodoOrigine.NomeFormato, MaxCopie = NodoOrigine.NMaxCopie, MinCopie = NodoOrigine.NMinCopie };

            //Property
            if (ndFormato.Nodes.Find("proprieta", true).Length > 0)
            {
                // Find searches the whole subtree, so a "proprieta" node at any depth is enough
                // for the rendered product's Property to be copied; otherwise Property keeps the
                // Libro default.
                libro.Property = render.Property;
            }

            //Wizard
            TreeNode[] Nodes = NodoOrigine.Nodes.Find("Wizard", true);
            if (Nodes.Length > 0)
            {
                // Only the first Wizard node found is used, and it must be a NodoValueString.
                libro.Wizard = ((NodoValueString)Nodes[0]).Valore;
            }



            //Copertina
            libro.Copertina = CopertinaByNodo(NodoManager.GetCopertina(NodoOrigine, Copertina));
            // The counters start at zero because PagesByNodo adds to them rather than assigning.
            int pagineObbligatorie = 0;
            int pagineTotali = 0;
            int pagineMax = 0;
            libro.Pagine = PagesByNodo(NodoManager.getPagesByNodo(NodoOrigine), ref pagineObbligatorie, ref pagineTotali, ref pagineMax, RuotaMisure);
            libro.pagineObbligatorie = pagineObbligatorie;
            libro.pagineTotali = pagineTotali;
            libro.pagineMax = pagineMax;             

            // Overrides apply by position: entry i replaces the sheet rectangle and surface of
            // page i.
            if (OverrideSizePages != null)
            {
                for (int ipage = 0; ipage < OverrideSizePages.Count; ipage++)
                {
                    // When there are more overrides than built pages, the list grows by cloning
                    // the last page's Modello, so at least one page must already exist; for
                    // example, 10 pages and 12 overrides add two clones of page 10's model before
                    // resizing them.
                    if (ipage >= libro.Pagine.Count)
                    {
                        libro.Pagine.Add(new Page() { Modello = libro.Pagine[libro.Pagine.Count - 1].Modello.Clone() });
                    }
                    libro.Pagine[ipage].Modello.SuperficieCM = OverrideSizePages[ipage].SuperficieCM;
                    libro.Pagine[ipage].Modello.FoglioCM = OverrideSizePages[ipage].FoglioCM;
                }
            }

            return libro;
        }

        /// <summary>
        /// Maps a cover node onto a Copertina; a null node yields an empty Copertina with no model,
        /// not null.
        /// </summary>
        public static Copertina CopertinaByNodo(NodoValueCopertinaInfo ndCopertina)
        {
            if (ndCopertina == null)
            {
                return new Copertina();
            }
            Copertina copertina = new Copertina();
            // CopAreaCM spans the full cover page from the origin, using CopSetPageW and
            // CopSetPageH.
            copertina.CopAreaCM = new RectangleF(0F, 0F, ndCopertina.CopSetPageW, ndCopertina.CopSetPageH);

            copertina.Modello = new Models();
            copertina.Modello.DPI = ndCopertina.DPI;
            // The printable sheet is centred on the cover surface: with CopSupWidth 50 and
            // CopWidth 46 the sheet starts at x = (50 - 46) / 2 = 2, and the same rule sets y from
            // the heights.
            copertina.Modello.FoglioCM = new RectangleF((ndCopertina.CopSupWidth - ndCopertina.CopWidth) / 2, (ndCopertina.CopSupHeight - ndCopertina.CopHeight) / 2, ndCopertina.CopWidth, ndCopertina.CopHeight);
            copertina.Modello.SuperficieCM = new SizeF(ndCopertina.CopSupWidth, ndCopertina.CopSupHeight);
            copertina.DorsoCM = new RectangleF(ndCopertina.DorsoX, ndCopertina.DorsoY, ndCopertina.DorsoW, ndCopertina.DorsoH);
            copertina.FacciataCM = new RectangleF(ndCopertina.CopAntX, ndCopertina.CopAntY, ndCopertina.CopFaccW, ndCopertina.CopFaccH);
            copertina.CustomDorso = ndCopertina.CustomDorso;
            copertina.CustomPosteriore = ndCopertina.CustomCopPost;
            copertina.Modello.RRisoluzione = ndCopertina.QualRed;

            // The file name and type come from the first sinkable element under the cover node, if
            // any; without one the model keeps its defaults.
            NodoValueSinkable ndElementoCopertina = (NodoValueSinkable)NodoManager.getNodoByTipo(ndCopertina, tagNodeType.tpElementoSinkable);
            if (ndElementoCopertina != null)
            {
                copertina.Modello.FileName = ndElementoCopertina.FileName;
                copertina.Modello.FileType = (tagFileType)ndElementoCopertina.FileType;
            }

            return copertina;
        }

        /// <summary>
        /// Expands each page-range node into one Page per page number, but only for mandatory
        /// ranges; optional ranges still count toward the totals. npo accumulates mandatory pages,
        /// npt accumulates all pages, and npm ends up as the last node's final page plus one.
        /// </summary>
        public static List<PageBase> PagesByNodo(List<Nodo> ndPagine , ref int npo , ref int npt , ref int npm , bool RuotaMisure)
        {
            List<PageBase> pages = new List<PageBase>();

            // A null node list gives an empty page list and leaves the counters untouched.
            if (ndPagine == null)
            {
                return pages;
            }
            foreach (NodoValuePaginaInfo ndPagina in ndPagine)
            {
                // Example: a mandatory node for pages 3 to 5 adds 3 Page objects and raises npo
                // and npt by 3; a following optional node for pages 6 to 9 adds no pages, raises
                // npt by 4 and sets npm to 10.
                if (!ndPagina.Opzionale)
                {
                    npo = npo + (ndPagina.PagFinale - ndPagina.PagIniziale + 1);
                    for (int i = ndPagina.PagIniziale; i <= ndPagina.PagFinale; i++)
                    {
                        pages.Add(new Page());
                        pages[pages.Count - 1].Modello = new Models();
                        // Width and height are read crosswise on purpose: w and fw take the node's
                        // heights, h and fh take its widths, and the FoglioCM and SuperficieCM
                        // constructors below swap them back.
                        float w = ndPagina.FoglioSupH;
                        float h = ndPagina.FoglioSupW;
                        float fw = ndPagina.FoglioHeight;
                        float fh = ndPagina.FoglioWidth;
                        // RuotaMisure swaps both the surface and the sheet dimensions, turning
                        // each page a quarter turn.
                        if (RuotaMisure)
                            {
                                float q = w;
                                w = h;
                                h = q;
                                float r = fw;
                                fw = fh;
                                fh = r;
                                
                            }
                        // Example with FoglioSupW 30, FoglioSupH 20, FoglioWidth 28, FoglioHeight
                        // 18 and no rotation: h = 30, w = 20, fh = 28, fw = 18, so FoglioCM is (1,
                        // 1, 28, 18) and SuperficieCM is (30, 20); with rotation it becomes (1, 1,
                        // 18, 28) on a (20, 30) surface.
                        pages[pages.Count - 1].Modello.FoglioCM = new RectangleF((h - fh) / 2, (w - fw) / 2, fh, fw);
                        pages[pages.Count - 1].Modello.SuperficieCM = new SizeF(h, w);
                        pages[pages.Count - 1].Modello.RRisoluzione = ndPagina.QualRed;
                        pages[pages.Count - 1].Modello.QRisoluzione = (ndPagina.SogliaQualRes);
                        pages[pages.Count - 1].Modello.DPI = ndPagina.DPI;
                        
                        // As with the cover, the template file comes from the first sinkable
                        // element under the page node, if one exists.
                        NodoValueSinkable ndElementoPagina = (NodoValueSinkable)NodoManager.getNodoByTipo(ndPagina, tagNodeType.tpElementoSinkable);
                        if (ndElementoPagina != null)
                        {
                            pages[pages.Count - 1].Modello.FileName = ndElementoPagina.FileName;
                            pages[pages.Count - 1].Modello.FileType = (tagFileType)ndElementoPagina.FileType;
                        }
                    }
                }
                // Both counters treat PagIniziale and PagFinale as inclusive, hence the + 1.
                npt = npt + (ndPagina.PagFinale - ndPagina.PagIniziale + 1);
                // npm is assigned rather than accumulated, so it reflects whichever node comes
                // last in the list, not the largest page number.
                npm = ndPagina.PagFinale + 1;
            }

            return pages;
        }

        /// <summary>
        /// Returns the format id to use for a saved book: a match in formatisostituiti.txt wins,
        /// otherwise SilverFormatiFallBack maps the stored Formato. Unlike ReadFromXML, it throws
        /// when the file is missing or cannot be deserialized.
        /// </summary>
        public static int ReadIDFormatoFromXML(string pathLibro)
        {
            Libro libroXML = null;
            XmlSerializer xs = new XmlSerializer(typeof(Libro));
            if (!System.IO.File.Exists(pathLibro))
            {
                throw new Exception("Il file path: " + pathLibro + " non esiste");
            }
            using (FileStream fs = new FileStream(pathLibro, FileMode.Open, FileAccess.Read))
            {
                // An empty file skips deserialization, leaving libroXML null, so the method
                // returns -1.
                if (fs.Length > 0)
                {
                    using (Stream s1 = CommonData.Utility.getStreamFromSStream(fs))
                    {
                        try
                        {
                            libroXML = (Libro)xs.Deserialize(s1);
                        }
                        catch (Exception exc)
                        {
                            throw new Exception("Errore nella lettura dello xaml: " + exc.Message);
                        }

                        s1.Close();
                    }
                }
                fs.Close();
            }

            if (libroXML != null)
            {
                // The substitution file is looked up in the directory of the executing assembly,
                // not the book's directory.
                string f = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "formatisostituiti.txt");
                if (System.IO.File.Exists(f))
                {
                    foreach (string line in System.IO.File.ReadAllLines(f))
                    {
                        // Each line has the form "old.new": the text before the first dot is
                        // compared with Formato, and the text after it becomes the result, so with
                        // Formato 120 the line "120.345" returns 345.
                        if (line.Split('.')[0] == libroXML.Formato.ToString())
                        {
                            return Convert.ToInt32(line.Split('.')[1]);
                        }
                    }
                }
                // Used when the substitution file is absent or no line matches.
                return SilverFormatiFallBack.GetIDFormato(libroXML.Formato);
            }
            return -1;
        }

        /// <summary>
        /// Loads a book, falling back to rev1, rev2 and rev3 copies after asking the user, then to
        /// the main file with HasFaceOffPers elements removed. It upgrades version-1 books and puts
        /// the cover at Pagine[0] so the page list matches what the save methods expect to strip.
        /// </summary>
        public static Libro ReadFromXML(string pathLibro , bool thumbnail)
        {
            Libro libroXML = null;
            XmlSerializer xs = new XmlSerializer(typeof(Libro));
            if (!System.IO.File.Exists(pathLibro))
            {
                // A missing main file returns null without any recovery attempt.
                return null;
            }
            using (FileStream fs = new FileStream(pathLibro, FileMode.Open))
            {
                if (fs.Length > 0)
                {
                    
                    using (Stream s = CommonData.Utility.getStreamFromSStream(fs))
                    {
                        
                        try
                        {
                            libroXML = (Libro)xs.Deserialize(s);
                        }
                        catch (Exception ex)
                        {
                            // Deserialization errors are swallowed here; a null result triggers
                            // the recovery dialog below.
                            libroXML = null;
                        }
                        finally
                        {
                            s.Close();
                            fs.Close();
                        }
                    }
                }
            }

            if (libroXML == null)
            {
                // Answering No abandons loading and returns null; only Yes continues to the
                // revision files.
                if (System.Windows.MessageBox.Show("Il tuo file progetto ha subito un problema durante l'ultimo salvataggio.\nVuoi recuperare il lavoro dell'ultima versione funzionante", "Recupero progetto", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return null;
                }
                // The revision name comes from replacing ".xml" in the path, so "book.xml" becomes
                // "bookrev1.xml"; every ".xml" in the full path is replaced, including any in
                // directory names.
                if (System.IO.File.Exists(pathLibro.Replace(".xml", "rev1.xml")))
                using (FileStream fs = new FileStream(pathLibro.Replace(".xml", "rev1.xml"), FileMode.Open))
                {
                    if (fs.Length > 0)
                    {
                        using (Stream s = CommonData.Utility.getStreamFromSStream(fs))
                        {
                            try
                            {
                                libroXML = (Libro)xs.Deserialize(s);
                            }
                            catch (Exception ex)
                            {
                                libroXML = null;
                            }
                            finally
                            {
                                s.Close();
                                fs.Close();
                            }
                        }
                    }
                }
                // Each later revision is tried only while no earlier attempt has produced a Libro.
                if (libroXML == null && System.IO.File.Exists(pathLibro.Replace(".xml", "rev2.xml")))
                {
                    using (FileStream fs = new FileStream(pathLibro.Replace(".xml", "rev2.xml"), FileMode.Open))
                    {
                        if (fs.Length > 0)
                        {
                            using (Stream s = CommonData.Utility.getStreamFromSStream(fs))
                            {
                                try
                                {
                                    libroXML = (Libro)xs.Deserialize(s);
                                }
                                catch (Exception ex)
                                {
                                    libroXML = null;
                                }
                                finally
                                {
                                    s.Close();
                                    fs.Close();
                                }
                            }
                        }
                    }
                }
                if (libroXML == null && System.IO.File.Exists(pathLibro.Replace(".xml", "rev3.xml")))
                {
                    using (FileStream fs = new FileStream(pathLibro.Replace(".xml", "rev3.xml"), FileMode.Open))
                    {
                        if (fs.Length > 0)
                        {
                            using (Stream s = CommonData.Utility.getStreamFromSStream(fs))
                            {
                                try
                                {
                                    libroXML = (Libro)xs.Deserialize(s);
                                }
                                catch (Exception ex)
                                {
                                    libroXML = null;
                                    s.Close();
                                    fs.Close();
                                }
                            }
                        }
                    }
                }

                // Last resort: re-read the main file, remove every HasFaceOffPers element as text,
                // and deserialize the edited XML; this attempt has no catch, so an error here
                // reaches the caller.
                if (libroXML == null)
                {
                    using (FileStream fs = new FileStream(pathLibro, FileMode.Open))
                    {
                        if (fs.Length > 0)
                        {
                            using (Stream s = CommonData.Utility.getStreamFromSStream(fs))
                            {
                                byte[] bytes = new byte[s.Length];
                                s.Read(bytes, 0, bytes.Length);
                                // The whole stream is decoded as UTF-8 so the elements can be
                                // removed by plain string replacement before parsing.
                                string xmlLibro = System.Text.Encoding.UTF8.GetString(bytes);
                                xmlLibro = xmlLibro.Replace("<HasFaceOffPers>false</HasFaceOffPers>", "");
                                xmlLibro = xmlLibro.Replace("<HasFaceOffPers>true</HasFaceOffPers>", "");
                                bytes = System.Text.Encoding.UTF8.GetBytes(xmlLibro);
                                MemoryStream ms = new MemoryStream();


                                ms.Write(bytes, 0, bytes.Length);
                                // The stream must be rewound after writing, or the deserializer
                                // would start at the end and find no XML.
                                ms.Seek(0, SeekOrigin.Begin);
                                libroXML = (Libro)xs.Deserialize(ms);
                                s.Close();
                            }
                            fs.Close();
                        }
                    }
                }

            }

            // Books saved in format version 1 are upgraded in place before being returned.
            if (libroXML.Versione == 1)
            {
                LibroUpdater.UpdateVersion1(libroXML);
            }

            // The cover is inserted as page 0 unless TipoCopertina is "no" (case-insensitive) and
            // CopertinaType is Azzurra at the same time.
            if (libroXML.Property.TipoCopertina.ToString().ToLower() != "no" || libroXML.CopertinaType != CopertinaTypes.Azzurra)
            {
                libroXML.Pagine.Insert(0, libroXML.Copertina);
            }
            
            return libroXML;
            
        }

        /// <summary>
        /// Same as the two-argument overload with thumbnail set to true.
        /// </summary>
        public static Libro ReadFromXML(string pathLibro)
        {
            return ReadFromXML(pathLibro,true);
        }

        /// <summary>
        /// Writes the book as DES-encrypted XML and reports errors in message boxes as well as in
        /// UltimoErrore; returns false on any exception.
        /// </summary>
        public static bool SaveXML(string filePath, Libro libro)
        {
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(Libro));
                // FileMode.Create truncates an existing file before anything is written, so a
                // failure part way through leaves the target empty or partial.
                using (FileStream fs = new FileStream(filePath, FileMode.Create))
                {
                    // Removes the cover from the caller's own Libro, not a copy, so after saving
                    // Pagine no longer starts with the cover; an empty Pagine throws here and the
                    // method returns false.
                    if (libro.Pagine[0].GetType() == typeof(Copertina))
                    {
                        libro.Pagine.RemoveAt(0);
                    }

                    MemoryStream memorystream = new MemoryStream();

                    xs.Serialize(memorystream, libro);
                    DESCryptoServiceProvider mCrypt = new DESCryptoServiceProvider();
                    // Key and IV both come from the same ASCII string; DES accepts only an 8-byte
                    // key, so that string must encode to exactly 8 bytes or setting Key throws.
                    mCrypt.Key = Encoding.ASCII.GetBytes(PyInfoData.Security.PasswordEncrypt);
                    mCrypt.IV = Encoding.ASCII.GetBytes(PyInfoData.Security.PasswordEncrypt);
                    CryptoStream cs = new CryptoStream(fs, mCrypt.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write);

                    // The XML is serialized to memory first and then copied in one write through
                    // the encrypting stream.
                    var bytes = new byte[memorystream.Length];
                    memorystream.Position = 0;
                    memorystream.Read(bytes, 0, (int)memorystream.Length);

                    cs.Write(bytes, 0, bytes.Length);

                    // Closing the CryptoStream writes the final padded block; without it the file
                    // would be cut short and could not be decrypted.
                    cs.Close();
                    fs.Close();
                }


                return true;
            }
            catch (Exception e)
            {
                // The inner exception is shown in a second box when present, since serializer
                // errors usually carry the real cause there.
                System.Windows.MessageBox.Show(e.Message);
                if (e.InnerException != null)
                {
                    System.Windows.MessageBox.Show(e.InnerException.Message);
                }
                UltimoErrore.IdErrore = 2;
                UltimoErrore.Descrizione = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Same encryption and cover stripping as SaveXML, but errors are recorded only in
        /// UltimoErrore with no dialog, so it can run on the background save thread.
        /// </summary>
        public static bool SaveToXML(string filePath, Libro libro)
        {
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(Libro));
                using (FileStream fs = new FileStream(filePath, FileMode.Create))
                {
                    if (libro.Pagine[0].GetType() == typeof(Copertina))
                    {
                        libro.Pagine.RemoveAt(0);
                    }

                    MemoryStream memorystream = new MemoryStream();
                    xs.Serialize(memorystream, libro);

                    DESCryptoServiceProvider mCrypt = new DESCryptoServiceProvider
                    {
                        Key = Encoding.ASCII.GetBytes(PyInfoData.Security.PasswordEncrypt),
                        IV = Encoding.ASCII.GetBytes(PyInfoData.Security.PasswordEncrypt)
                    };
                    CryptoStream cs = new CryptoStream(fs, mCrypt.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write);

                    var bytes = new byte[memorystream.Length];
                    memorystream.Position = 0;
                    memorystream.Read(bytes, 0, (int)memorystream.Length);

                    cs.Write(bytes, 0, bytes.Length);

                    cs.Close();
                    fs.Close();
                }


                return true;
            }
            catch (Exception e)
            {
                UltimoErrore.IdErrore = 2;
                UltimoErrore.Descrizione = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Serializes the book as plain XML to memory, without encryption, after the same cover
        /// removal; returns null on failure.
        /// </summary>
        public static Stream SaveToStream(Libro libro)
        {
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(Libro));
                if (libro.Pagine[0].GetType() == typeof(Copertina))
                {
                    libro.Pagine.RemoveAt(0);
                }

                MemoryStream memorystream = new MemoryStream();
                xs.Serialize(memorystream, libro);

                // The returned stream is positioned at its end after serializing, so callers must
                // seek to 0 before reading it.
                return memorystream;
            }
            catch (Exception e)
            {
                UltimoErrore.IdErrore = 2;
                UltimoErrore.Descrizione = e.Message;
                return null;
            }
        }

        /// <summary>
        /// Converts centimetres to pixels at the given DPI through 2.54 cm per inch: 21 cm at 300
        /// DPI gives 21 * 300 / 2.54 ≈ 2480.3 pixels.
        /// </summary>
        public static SizeF GetPixelDimension(float Width, float Height, float DPI)
        {
            return new SizeF((Width * DPI) / 2.54f, (Height * DPI) / 2.54f);
        }

        /// <summary>
        /// Collects each page's XAML in page order, for example as input to Salvataggi.Execute.
        /// </summary>
        public static List<string> XAMLList(Libro libro)
        {
            List<string> xamllist = new List<string>();
            foreach (Page p in libro.Pagine)
            {
                xamllist.Add(p.XAML);
            }

            return xamllist;
        }
    }

/// <summary>
/// Starts book saves and XPS preview exports on background threads; all fields are static, so every
/// call replaces newThread and shares index and log.
/// </summary>
public class Salvataggi
{
    private static System.Threading.Thread newThread = new System.Threading.Thread(DoWork);
    private static System.Timers.Timer tmrBusy = new System.Timers.Timer(500);
    private static System.Timers.Timer tmrGo = new System.Timers.Timer(500);
    /// <summary>
    /// Collects one text entry per thread started; entries are added and never removed.
    /// </summary>
    private static List<string> log=new List<string>();
    /// <summary>
    /// Counter used only to number thread names; it is incremented without locking.
    /// </summary>
    private static int index = 0;

    /// <summary>
    /// Saves the book asynchronously by handing the order and book to DoSave on a background STA
    /// thread, and returns at once; the Libro is shared with the worker, and SaveToXML removes its
    /// leading cover while the caller may still be using it.
    /// </summary>
    public static void ExecuteSave(CalroBex.StoreElement.Ordine ordine, Libro libro)
    {
        index++;
        newThread = new System.Threading.Thread(DoSave);
        newThread.Name = "Thread" + (index).ToString();
        newThread.SetApartmentState(System.Threading.ApartmentState.STA);
        log.Add(newThread.Name + " Tutto Ok " + newThread.IsAlive.ToString());
        // Background threads do not keep the process alive, so a save still running at exit is
        // stopped.
        newThread.IsBackground = true;
        newThread.Start(new object[] { ordine, libro });
    }

    public static void ExecuteSaveTime(CalroBex.StoreElement.Ordine ordine, Libro libro)
    {
        index++;
        // Builds a field-by-field copy of the cover and pages, with fresh Models objects, an empty
        // LibroProperty and each page recreated as a Page.
        Libro l = new Libro();
        l.Copertina = new Copertina();
        l.Copertina.BackGroundColor = libro.Copertina.BackGroundColor;
        l.Copertina.CopAreaCM = libro.Copertina.CopAreaCM;
        l.Copertina.CustomDorso = libro.Copertina.CustomDorso;
        l.Copertina.CustomPosteriore = libro.Copertina.CustomPosteriore;
        l.Copertina.DorsoCM = libro.Copertina.DorsoCM;
        l.Copertina.FacciataCM = libro.Copertina.FacciataCM;
        l.Copertina.PageStato = libro.Copertina.PageStato;
        l.Copertina.TestoDorso = libro.Copertina.TestoDorso;
        l.Copertina.Tipo = libro.Copertina.Tipo;
        l.Copertina.XAML = libro.Copertina.XAML;
            l.Copertina.Modello = new Models();
        l.Copertina.Modello.DPI = libro.Copertina.Modello.DPI;
        l.Copertina.Modello.FileName = libro.Copertina.Modello.FileName;
        l.Copertina.Modello.FileType = libro.Copertina.Modello.FileType;
        l.Copertina.Modello.FoglioCM = libro.Copertina.Modello.FoglioCM;
        l.Copertina.Modello.QRisoluzione = libro.Copertina.Modello.QRisoluzione;
        l.Copertina.Modello.RRisoluzione = libro.Copertina.Modello.RRisoluzione;
        l.Copertina.Modello.SuperficieCM = libro.Copertina.Modello.SuperficieCM;
        l.Formato = libro.Formato;
        l.MaxCopie = libro.MaxCopie;
        l.MinCopie = libro.MinCopie;
        l.pagineObbligatorie = libro.pagineObbligatorie;
        l.pagineMax = libro.pagineMax;
        l.pagineTotali = libro.pagineTotali;
        l.Property = new LibroProperty();
        l.Titolo = libro.Titolo;
        l.Nome = libro.Nome;
        l.Pagine = new List<PageBase>();
        for(int i=0;i< libro.Pagine.Count; i++)
        {
            l.Pagine.Add(new Page());
            l.Pagine[l.Pagine.Count - 1].PageStato = libro.Pagine[i].PageStato;
            l.Pagine[l.Pagine.Count - 1].Tipo = libro.Pagine[i].Tipo;
            l.Pagine[l.Pagine.Count - 1].XAML = libro.Pagine[i].XAML;
            l.Pagine[l.Pagine.Count - 1].Modello = new Models();
            l.Pagine[l.Pagine.Count - 1].Modello.DPI = libro.Pagine[i].Modello.DPI;
            l.Pagine[l.Pagine.Count - 1].Modello.FileName = libro.Pagine[i].Modello.FileName;
            l.Pagine[l.Pagine.Count - 1].Modello.FileType = libro.Pagine[i].Modello.FileType;
            l.Pagine[l.Pagine.Count - 1].Modello.FoglioCM = libro.Pagine[i].Modello.FoglioCM;
            l.Pagine[l.Pagine.Count - 1].Modello.QRisoluzione = libro.Pagine[i].Modello.QRisoluzione;
            l.Pagine[l.Pagine.Count - 1].Modello.RRisoluzione = libro.Pagine[i].Modello.RRisoluzione;
            l.Pagine[l.Pagine.Count - 1].Modello.SuperficieCM = libro.Pagine[i].Modello.SuperficieCM;

        }
        // Starts DoSave on a background STA thread with the order and book, in the same way as
        // ExecuteSave.
        newThread = new System.Threading.Thread(DoSave);
        newThread.Name = "Thread" + (index).ToString();
        newThread.SetApartmentState(System.Threading.ApartmentState.STA);
        log.Add(newThread.Name + " Tutto Ok " + newThread.IsAlive.ToString());
        newThread.IsBackground = true;
        newThread.Start(new object[] { ordine, libro });
    }


    /// <summary>
    /// Exports the given page XAML strings to an XPS file at filePath on a background thread and
    /// returns at once.
    /// </summary>
    public static void Execute(string filePath, List<string> XAmlList)
    {
        index++;
        newThread = new System.Threading.Thread(DoMiniature);
        newThread.Name = "Thread" + (index).ToString();
        log.Add(newThread.Name + " Tutto Ok " + newThread.IsAlive.ToString());
        newThread.IsBackground = true;
        newThread.Start(new object[] { filePath, XAmlList });
    }

    /// <summary>
    /// Only advances the thread counter.
    /// </summary>
    public static void ExecuteBK(CalroBex.StoreElement.Ordine ordine)
    {
        index++;
    }

    /// <summary>
    /// Only advances the thread counter.
    /// </summary>
    public static void ExecuteTimeSave(CalroBex.StoreElement.Ordine ordine)
    {
        index++;
    }

    /// <summary>
    /// Only advances the thread counter.
    /// </summary>
    public static void ExecuteRS(CalroBex.StoreElement.Ordine ordine)
    {
        index++;
    }

    /// <summary>
    /// Writes all pages of the book into miniature\_min.xps under the order's base directory,
    /// sizing every page from the first page's FoglioPx. Exceptions are swallowed, so a failed
    /// export leaves no trace.
    /// </summary>
    public static void DoWork(object argument)
    {
        object[] objs = ((object[])argument);
        CalroBex.StoreElement.Ordine Ordine = (CalroBex.StoreElement.Ordine)objs[0];
        Libro libro = (Libro)objs[1];
        try
        {
            // OpenOrCreate keeps an existing package rather than starting an empty file.
            using (System.IO.Packaging.Package xps1 = System.IO.Packaging.Package.Open((Ordine.DirectoryBase + "\\miniature\\_min.xps"), System.IO.FileMode.OpenOrCreate))
            {
                System.Windows.Xps.Packaging.XpsDocument doc1 = new System.Windows.Xps.Packaging.XpsDocument(xps1);
                System.Windows.Xps.XpsDocumentWriter xwriter = System.Windows.Xps.Packaging.XpsDocument.CreateXpsDocumentWriter(doc1);
                List<System.Windows.UIElement> list = new List<System.Windows.UIElement>();
                foreach (PageBase p in libro.Pagine)
                    list.Add(TorvoLin.LibriElement.PageBaseManager.UIFrormXamlString(p.XAML, false));
                System.Windows.Documents.FixedDocument fixdoc1 = CreateReport(list, libro.Pagine[0].Modello.FoglioPx.Width, libro.Pagine[0].Modello.FoglioPx.Height);
                xwriter.Write(fixdoc1);
                doc1.Close();
                xps1.Close();
            }
        }
        catch(Exception e)
        {
        }
        finally
        {
            // Runs on success and on failure: the worker calls Abort on its own thread once the
            // export is over.
            System.Threading.Thread.CurrentThread.Abort();
        }
    }

    /// <summary>
    /// Expects an argument of { file path, list of XAML strings }, parses each string into a WPF
    /// element and writes them as pages of a new XPS file; any existing file is replaced.
    /// </summary>
    public static void DoMiniature(object argument)
    {
        object[] objs = ((object[])argument);
        List<string> XAMLList = (List<string>)objs[1];
        try
        {
            using (System.IO.Packaging.Package xps1 = System.IO.Packaging.Package.Open(objs[0].ToString(), System.IO.FileMode.Create))
            {
                System.Windows.Xps.Packaging.XpsDocument doc1 = new System.Windows.Xps.Packaging.XpsDocument(xps1);
                System.Windows.Xps.XpsDocumentWriter xwriter = System.Windows.Xps.Packaging.XpsDocument.CreateXpsDocumentWriter(doc1);
                List<System.Windows.UIElement> list = new List<System.Windows.UIElement>();
                Page ts = new Page();
                foreach (string s in XAMLList)
                {
                    MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(s));
                    // Each XAML string must have a Canvas as its root, because CreateReport casts
                    // every element to Canvas.
                    list.Add((System.Windows.UIElement)System.Windows.Markup.XamlReader.Load(ms));
                }
                // Pages here use fixed width and height values, not the page models, before the
                // 33% scaling in CreateReport.
                System.Windows.Documents.FixedDocument fixdoc1 = CreateReport(list, 4960.629921259842, 2562.9921259842517);
                xwriter.Write(fixdoc1);
                doc1.Close();
                xps1.Close();
            }
        }
        catch (Exception e)
        {
        }
        finally
        {
            System.Threading.Thread.CurrentThread.Abort();
        }
    }

    /// <summary>
    /// Thread entry for the save methods: unpacks { Ordine, Libro } and writes the book to the
    /// order's FileLibro path; its result is not checked, so failures show up only in
    /// LibroManager.UltimoErrore.
    /// </summary>
    private static void DoSave(object argument)
    {
        object[] objs = ((object[])argument);
        CalroBex.StoreElement.Ordine Ordine = (CalroBex.StoreElement.Ordine)objs[0];
        Libro libro = (Libro)objs[1];
        LibroManager.SaveToXML(Ordine.FileLibro.FileName, libro);
    }

    /// <summary>
    /// Wraps each Canvas in its own FixedPage inside a FixedDocument, adjusting text and PDF
    /// elements before printing; w and h are scaled to 33% for the page size.
    /// </summary>
    public static System.Windows.Documents.FixedDocument CreateReport(List<System.Windows.UIElement> list , double w , double h)
    {
        System.Windows.Documents.FixedDocument doc = new System.Windows.Documents.FixedDocument();
        // Every element must be a Canvas, or the casts below throw InvalidCastException.
        foreach(System.Windows.UIElement element in list)
        {
            ((System.Windows.Controls.Canvas)element).Margin = new System.Windows.Thickness(0);
            System.Windows.Documents.PageContent page = new System.Windows.Documents.PageContent();
            System.Windows.Documents.FixedPage fp = new System.Windows.Documents.FixedPage();
            for (int i = 0; i < ((System.Windows.Controls.Canvas)element).Children.Count; i++)
            {
                // RichTextBox children get no border, a fixed margin and a white background, and
                // UpdateLayout applies the change before the page is written.
                if (((System.Windows.Controls.Canvas)element).Children[i].GetType() == typeof(System.Windows.Controls.RichTextBox))
                {
                    ((System.Windows.Controls.RichTextBox)((System.Windows.Controls.Canvas)element).Children[i]).BorderThickness = new System.Windows.Thickness(0);
                    ((System.Windows.Controls.RichTextBox)((System.Windows.Controls.Canvas)element).Children[i]).Margin = new System.Windows.Thickness(76.5, 52, 10, 0);
                    ((System.Windows.Controls.RichTextBox)((System.Windows.Controls.Canvas)element).Children[i]).Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                    ((System.Windows.Controls.RichTextBox)((System.Windows.Controls.Canvas)element).Children[i]).UpdateLayout();
                }
                // Text elements keep their border only when isBorder is set; otherwise it is made
                // transparent.
                if (((System.Windows.Controls.Canvas)element).Children[i].GetType() == typeof(VisualElement.ElementoTesto) && !((VisualElement.ElementoTesto)((System.Windows.Controls.Canvas)element).Children[i]).isBorder)
                    ((VisualElement.ElementoTesto)((System.Windows.Controls.Canvas)element).Children[i]).BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);

                // PDF elements have their border thickness cleared.
                if (((System.Windows.Controls.Canvas)element).Children[i].GetType() == typeof(VisualElement.ElementoPDF))
                    ((VisualElement.ElementoPDF)((System.Windows.Controls.Canvas)element).Children[i]).BorderThickness = new System.Windows.Thickness(0);
            }
            // Example: w = 3000 gives a page width of 3000 * 33 / 100 = 990.
            fp.Width = w * 33d / 100d;
            fp.Height = h * 33d / 100d;
            // The Canvas becomes the FixedPage's child; WPF allows only one parent, so an element
            // already inside another panel cannot be passed in.
            fp.Children.Add(((System.Windows.Controls.Canvas)element));
            ((System.Windows.Markup.IAddChild)page).AddChild(fp);
            doc.Pages.Add(page);
        }

        return doc;
    }
}
}
