/*
 * Loads a price-list XML into this TreeView as a tree of Nodo nodes and answers lookups against
 * that tree. LoadFromXML streams the file once: elements with attributes become nodes, elements
 * without attributes become properties of the current node, and matching end tags move back up to
 * the parent. The query methods share one path walk: split the requested name on the first
 * character of Separatore, find "Root", then descend one name per level and read the children
 * found there into info objects, sorted where noted. They all read the Nodes that LoadFromXML
 * fills, so a load must run first. The static helpers work on a single Nodo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Windows;

namespace CalroBex
{
    using System.Windows.Forms;
    using CommonData;
    using CommonData.NodoElements;
  public partial class  NodoManager :TreeView, INodoManager<NodoManager>
    {
        /// <summary>
        /// Set to true only at the end of a LoadFromXML that completed without an exception.
        /// </summary>
        public bool IsListinoCaricato { get; set; }
        /// <summary>
        /// Reader for the load in progress. Each LoadFromXML call replaces it.
        /// </summary>
        XmlTextReader readerXML;
        /// <summary>
        /// Cursor used while loading. New nodes and properties attach here. It moves down on each
        /// attributed start tag and up on a matching end tag.
        /// </summary>
        Nodo nodoCorrente;

        /// <summary>
        /// Joins the parts with Separatore. A separator is added only once the accumulated text is
        /// non-blank, so leading empty parts vanish. {"", "A", "B"} gives "A" + Separatore + "B".
        /// </summary>
        public static string GetName(string[] Elements) {
            string ret = "";
            foreach (string s in Elements)
            {
                if (ret.Trim() != "")
                    ret += Separatore;
                ret += s;
            }
            return ret;
        }
        /// <summary>
        /// Strips the literal "Root" followed by two backslashes, then turns each remaining pair of
        /// backslashes into Separatore. "Root\\A\\B" (two backslashes each) becomes "A" +
        /// Separatore + "B".
        /// </summary>
        public static string GetName(string fullpath)
        {
            return fullpath.Replace("Root\\\\", "").Replace("\\\\", Separatore);
        }

        /// <summary>
        /// The node holding the cover type is nd itself when ndCop is null, otherwise the
        /// grandparent of ndCop. TipoCopertinaNew is preferred over TipoCopertina. Plane and Foil
        /// yield null. HardCover and SoftCover, or no type at all, yield nd's own "Copertina". Any
        /// other type is looked up under Root/FormatiCopertinePro/&lt;type&gt;/&lt;nd's
        /// Formato&gt;. A missing section or type throws. A missing format entry falls back to nd's
        /// own "Copertina".
        /// </summary>
        public static NodoValueCopertinaInfo GetCopertina(Nodo nd,Nodo ndCop)
        {
            if (ndCop == null)
                ndCop = nd;
            else
            {
                // Two Parent steps. Both parents must exist and be Nodo, or the cast or the next
                // access fails.
                ndCop = (Nodo)ndCop.Parent;
                ndCop = (Nodo)ndCop.Parent;
            }
            if (ndCop.Nodes.FindChildByName("TipoCopertina") == null && ndCop.Nodes.FindChildByName("TipoCopertinaNew") == null)
                return (NodoValueCopertinaInfo)nd.Nodes.FindChildByName("Copertina");
            NodoValueString tipoCopertina = (NodoValueString)ndCop.Nodes.FindChildByName("TipoCopertinaNew");
            if (tipoCopertina == null)
                 tipoCopertina = (NodoValueString)ndCop.Nodes.FindChildByName("TipoCopertina");
            if (tipoCopertina == null)
                throw new Exception("Errore configurazione copertina 1");
            string valTipoCop = tipoCopertina.Valore ;

            if (valTipoCop == "Plane" || valTipoCop == "Foil")
                return null;
            if (valTipoCop == "HardCover" || valTipoCop == "SoftCover")
                return (NodoValueCopertinaInfo)nd.Nodes.FindChildByName("Copertina");
            

            NodoValueString valFormato = (NodoValueString)nd.Nodes.FindChildByName("Formato");
            if (valFormato == null)
                throw new Exception("Errore configurazione copertina 4");

            // Walks up from nd until a node named "Root". nd must sit under such a node, or Parent
            // runs out and Name throws.
            Nodo listino = (Nodo)nd.Parent;
            while (listino.Name != "Root")
                listino = (Nodo)listino.Parent;

            Nodo formati = listino.Nodes.FindChildByName("FormatiCopertinePro");
            if (formati == null)
                throw new Exception("Errore configurazione copertina 2");
            formati = formati.Nodes.FindChildByName(valTipoCop);
            if (formati == null)
                throw new Exception("Errore configurazione copertina 3");

            // Last step of the lookup, keyed by the Formato value. For type "X" and format
            // "20x30", this looks for FormatiCopertinePro/X/20x30/Copertina.
            formati = formati.Nodes.FindChildByName(valFormato.Valore);
            if (formati == null)
                return (NodoValueCopertinaInfo)nd.Nodes.FindChildByName("Copertina");
            return (NodoValueCopertinaInfo)formati.Nodes.FindChildByName("Copertina");
        }
        /// <summary>
        /// Returns a new list that NodoByTipo fills, via ref, with the nodes of type
        /// ValuePaginaInfo it finds under nd's children.
        /// </summary>
        public static List<Nodo>  getPagesByNodo(Nodo nd)
        {
            List<Nodo> pagine = new List<Nodo>();
            NodoByTipo(nd.Nodes, tagNodeType.ValuePaginaInfo, ref pagine);
            return pagine;
        }
        /// <summary>
        /// Scans only the direct children that are NodoValuePaginaInfo. The three counters are
        /// added onto the caller's values, not reset. The page-zero sizes are reset to 0 first.
        /// </summary>
        static void PagineLibro(TreeNodeCollection pagine, ref int numeroPagineOpzionali, ref int numeroPagineUtili,
           ref int numeroPagineMax, ref double PaginaZeroWidth, ref double PaginaZeroHeight, ref Rect rc)
        {
            PaginaZeroWidth = 0;
            PaginaZeroHeight = 0;
            foreach (TreeNode tn in pagine)
            {
                if (tn is NodoValuePaginaInfo)
                {
                    NodoValuePaginaInfo pag = (NodoValuePaginaInfo)tn;
                    // Only pages whose Opzionale is false add to numeroPagineOpzionali. A page
                    // spanning 1..20 adds 20.
                    if (!pag.Opzionale)
                        numeroPagineOpzionali += (pag.PagFinale - pag.PagIniziale+1);
                    numeroPagineUtili += (pag.PagFinale - pag.PagIniziale + 1);
                    // Overwritten by every page, so it ends as the last page's PagFinale + 1. With
                    // PagFinale 20 that is 21.
                    numeroPagineMax = pag.PagFinale + 1;
                    // Takes the size from the first page that has a nonzero FoglioSupW /
                    // FoglioSupH.
                    if (PaginaZeroWidth == 0)
                        PaginaZeroWidth = pag.FoglioSupW;
                    if (PaginaZeroHeight == 0)
                        PaginaZeroHeight = pag.FoglioSupH;
                    if (tn.Nodes.Count > 0)
                    {
                        NodoValueFloat xpers = (NodoValueFloat)tn.Nodes.FindChildByName("XPers");
                        NodoValueFloat ypers = (NodoValueFloat)tn.Nodes.FindChildByName("YPers");
                        NodoValueFloat wpers = (NodoValueFloat)tn.Nodes.FindChildByName("WPers");
                        NodoValueFloat hpers = (NodoValueFloat)tn.Nodes.FindChildByName("HPers");
                        // rc changes only when all four custom values exist. A later page that has
                        // them overrides an earlier one.
                        if (xpers != null && ypers != null && wpers != null && hpers != null)
                            rc = new Rect(xpers.Valore, ypers.Valore, wpers.Valore, hpers.Valore);
                    }
                }
            }
        }
        public static Nodo getNodoByTipo(Nodo nd, tagNodeType tipo)
        {
            return NodoByTipo(nd.Nodes, tipo);
        }
        public Nodo Root { get; set; }
        /// <summary>
        /// Returns false, with the tree untouched, when the file is missing. Otherwise the tree is
        /// cleared before parsing. A parse error leaves whatever was built so far and returns
        /// false.
        /// </summary>
        public bool LoadFromXML(string filePath,string[] escludiNodo)
        {
            if (!File.Exists(filePath))
                return false;
            Nodes.Clear();
            nodoCorrente = null;
            int conteggioNodi = 0;
            bool giaLetto = false;
            try
            {
                // Lowercases the caller's array in place, so exclusions match tag names
                // case-insensitively.
                if (escludiNodo != null)
                    for (int i = 0; i < escludiNodo.Length; i++)
                        escludiNodo[i] = escludiNodo[i].ToLower();
                // FileShare.ReadWrite lets the file be opened while another process is writing it.
                using (FileStream sw = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    readerXML = new XmlTextReader(sw);
                    // With no resolver, external DTDs and entities are not fetched.
                    readerXML.XmlResolver = null;
                    while (!readerXML.EOF)
                    {
                        // Skips Read when the previous pass used ReadElementContentAsString, which
                        // already moved the reader onto the next node.
                        if (!giaLetto)
                            readerXML.Read();
                        giaLetto = false;
                        // Text and whitespace nodes have an empty Name and are skipped.
                        if (readerXML.Name == "")
                            continue;

                        // The exclusion filter only applies when a list is passed. The "xml"
                        // declaration is always skipped.
                        if ((escludiNodo == null || Array.IndexOf(escludiNodo, readerXML.Name.ToLower()) < 0) && readerXML.Name != "xml")
                        {
                            if (readerXML.AttributeCount > 0)
                            {
                                // The first attributed element becomes the single top-level node.
                                // It is created as a plain Nodo, and its Type attribute is not
                                // read.
                                if (nodoCorrente == null)
                                {
                                    Nodes.Add(new Nodo());
                                    nodoCorrente = (Nodo)Nodes[0];
                                }
                                else
                                {
                                    // Every later attributed element is built from its Type
                                    // attribute. A missing or unknown Type makes Enum.Parse throw,
                                    // and the load fails.
                                    nodoCorrente.Nodes.Add(Nodo.CreateNode((tagNodeType)Enum.Parse(typeof(tagNodeType), readerXML.GetAttribute("Type"))));
                                    nodoCorrente = (Nodo)nodoCorrente.Nodes[nodoCorrente.Nodes.Count - 1];
                                }
                                // A missing Visible attribute gives null, which Convert.ToBoolean
                                // turns into false.
                                nodoCorrente.Visible = Convert.ToBoolean(readerXML.GetAttribute("Visible"));
                                nodoCorrente.Name = readerXML.Name;
                                nodoCorrente.NomeReale= readerXML.GetAttribute("Name");
                                nodoCorrente.Text = readerXML.Name;
                                // IDs are numbered from 1 in document order, counting only
                                // elements that became nodes.
                                nodoCorrente.SetIDNodo(conteggioNodi + 1);
                                conteggioNodi++;
                            }
                            else if (readerXML.NodeType == XmlNodeType.EndElement)
                            {
                                // Moves up only when the end tag matches the current node's name,
                                // ignoring case. Other end tags leave the cursor in place.
                                if (nodoCorrente.Name.ToLower() == readerXML.Name.ToLower())
                                    nodoCorrente = (Nodo)nodoCorrente.Parent;
                            }
                            else
                            {
                                // An element with no attributes is a property of the current node.
                                // ReadElementContentAsString moves past its end tag onto the next
                                // node, which the next pass handles without reading again. The
                                // name must be a key of nomiProperties, or the lookup throws and
                                // the load fails.
                                nodoCorrente.setProprieta(nomiProperties[readerXML.Name], readerXML.ReadElementContentAsString());
                                giaLetto = true;
                            }
                        }
                    }

                    readerXML.Close();
                }
            }
            catch (Exception ex)
            {
                // Records the failure for callers before returning false. The using block still
                // closes the stream.
                UltimoErrore.Descrizione = ex.Message;
                UltimoErrore.IdErrore = 1;
                Trace.TraceError("Errore caricamento listino: " + ex.Message);
                Trace.Write(ex);
                return false;
            }

            // Root is looked up among the top-level nodes by the name "Root".
            Root = Nodes.FindChildByName("Root");
            IsListinoCaricato = true;
            return true;
        }



        /// <summary>
        /// Resolves NodoName to nodes as described above. Every path segment must exist, because
        /// each step indexes tnn[0] of the previous one. If the last segment matches several
        /// siblings, all of them are used, and each of their children goes through CatByNodo into
        /// the shared dictionary.
        /// </summary>
        public Dictionary<TreeNode, List<TreeNode>> GetTreeView(string NodoName)
        {
            Dictionary<TreeNode, List<TreeNode>> ret = new Dictionary<TreeNode, List<TreeNode>>();
            if (Nodes == null)
                return ret;

            List<string> nodi = new List<string>();
            // Contains checks the whole Separatore, but Split uses only its first character. "A" +
            // Separatore + "B" yields the steps "A" and "B".
            if (NodoName.Contains(Separatore))
                foreach (string st in NodoName.Split(Separatore[0]))
                    nodi.Add(st);
            else
                nodi.Add(NodoName);
            TreeNode[] tnn = Nodes.Find("Root", true);
            if (tnn.Length == 0)
                return ret;
            if (tnn[0] == null)
                return ret;
            foreach (string st in nodi)
                tnn = tnn[0].Nodes.Find(st, false);
            foreach (TreeNode tn in tnn)
                foreach (Nodo nd in ((Nodo)tn).Nodes)
                    CatByNodo(nd, ref ret);
            return ret;
        }

        /// <summary>
        /// LivelloProdotti sets how far below the resolved nodes products are read. 1 reads their
        /// children, 2 their grandchildren, 3 their great-grandchildren. Any other value returns an
        /// empty list. Returns null when no Root exists.
        /// </summary>
        public IEnumerable GetListaElementi(string NodoName,int LivelloProdotti,bool IsBRIVOBEX) {
            List<string> nodi = new List<string>();
            if (NodoName.Contains(Separatore))
                foreach (string st in NodoName.Split(Separatore[0]))
                    nodi.Add(st);
            else
                nodi.Add(NodoName);
            TreeNode[] tnn = Nodes.Find("Root", true);
            if (tnn.Length == 0)
                return null;
            foreach (string st in nodi)
                tnn = tnn[0].Nodes.Find(st, false);
            List<ProductInfo> ret = new List<ProductInfo>();
            if (LivelloProdotti == 1) {
                foreach (TreeNode tn in tnn)
                    foreach (Nodo nd in ((Nodo)tn).Nodes)
                        ProductByNodo(nd, ref ret, IsBRIVOBEX);
            }
            else if (LivelloProdotti == 2)
            {
                foreach (TreeNode tn in tnn)
                    foreach (Nodo nt in ((Nodo)tn).Nodes)
                        foreach (Nodo nd in nt.Nodes)
                            ProductByNodo(nd, ref ret, IsBRIVOBEX);
            }
            else if (LivelloProdotti == 3)
            {
                foreach (TreeNode tn in tnn)
                    foreach (Nodo nt in ((Nodo)tn).Nodes)
                        foreach (Nodo nt1 in nt.Nodes)
                            foreach (Nodo nd in nt1.Nodes)
                                ProductByNodo(nd, ref ret, IsBRIVOBEX);
            }
            return ret;
        }
        /// <summary>
        /// Finds every descendant named Tag under the resolved nodes and renders its parent when
        /// that parent is a ValueFormatoInfo node. A parent with several children named Tag is
        /// collected once per match. There is no check for a missing Root here.
        /// </summary>
        public IEnumerable GetListaElementi(string NodoName, string Tag,bool IsBRIVOBEX)
        {
            List<string> nodi = new List<string>();
            if (NodoName.Contains(Separatore))
                foreach (string st in NodoName.Split(Separatore[0]))
                    nodi.Add(st);
            else
                nodi.Add(NodoName);
            TreeNode[] tnn = Nodes.Find("Root", true);

            List<Nodo> nds = new List<Nodo>();
            foreach (string st in nodi)
                tnn = tnn[0].Nodes.Find(st, false);

            List<ProductInfo> ret = new List<ProductInfo>();
            foreach (TreeNode tn in tnn)
                foreach (Nodo nd in ((Nodo)tn).Nodes)
                    foreach (Nodo nx in nd.Nodes.Find(Tag,true))
                        nds.Add((Nodo)nx.Parent);
            ProductInfo pinfo = null;
            foreach (Nodo nx in nds)
            {
                if (nx.TipoNodo == tagNodeType.ValueFormatoInfo)
                {
                    pinfo = GetRenderProduct(nx, IsBRIVOBEX);
                    if (pinfo != null)
                    {
                        ret.Add(pinfo);
                        // Index is the 1-based position in the result. The third product added
                        // gets 3. Parents for which GetRenderProduct returns null are skipped and
                        // take no index.
                        pinfo.ItemInfo.Index = ret.Count;
                    }
                }
            }
            return ret;
        }


        /// <summary>
        /// Reads one LayoutWebInfo per child of the first resolved node. Missing TipoLayout,
        /// NumBoxPhoto or NumBoxText become -1, and a missing TextLayout becomes "". Only entries
        /// with all of these set and an icon are kept. Returns null when no Root exists.
        /// </summary>
        public IEnumerable GetLayoutWeb(string NodoName)
        {
            List<string> nodi = new List<string>();
            if (NodoName.Contains(Separatore))
                foreach (string st in NodoName.Split(Separatore[0]))
                    nodi.Add(st);
            else
                nodi.Add(NodoName);
            TreeNode[] tnn = Nodes.Find("Root", true);
            if (tnn.Length == 0)
                return null;
            foreach (string st in nodi)
                tnn = tnn[0].Nodes.Find(st, false);
            List<LayoutWebInfo> layout = new List<LayoutWebInfo>();
            foreach (Nodo tn in tnn[0].Nodes)
            {
                LayoutWebInfo nfo = new LayoutWebInfo();
                TreeNode nd = tn.Nodes.FindChildByName("TipoLayout");
                if (nd != null)
                    nfo.Tipo = ((NodoValueInt)nd).Valore;
                else
                    nfo.Tipo = -1;
                nd = tn.Nodes.FindChildByName("NumBoxPhoto");
                if (nd != null)
                    nfo.NumBoxPhoto = ((NodoValueInt)nd).Valore;
                else
                    nfo.NumBoxPhoto = -1;
                nd = tn.Nodes.FindChildByName("NumBoxText");
                if (nd != null)
                    nfo.NumBoxText = ((NodoValueInt)nd).Valore;
                else
                    nfo.NumBoxText = -1;
                nd = tn.Nodes.FindChildByName("TextLayout");
                if (nd != null)
                    nfo.XML = ((NodoValueString)nd).Valore;
                else
                    nfo.XML = "";

                nd = tn.Nodes.FindChildByName("Icona");
                if (nd != null)
                {
                    nfo.Icona = new GraficaWithImage();
                    nfo.Icona.GraficaInfo = new FileDownloadInfo();
                    nfo.Icona.GraficaInfo.NomeFile = ((NodoValueSinkable)nd).FileName;
                    nfo.Icona.GraficaInfo.TipoFile = (SyncFileType)((NodoValueSinkable)nd).FileType;
                    int id;
                    // The icon's ID is its file name without extension parsed as an int. "123.png"
                    // gives 123. A non-numeric name leaves 0.
                    int.TryParse(System.IO.Path.GetFileNameWithoutExtension(nfo.Icona.GraficaInfo.NomeFile), out id);
                    nfo.Icona.GraficaInfo.IDFile = id;
                }

                if (nfo.NumBoxPhoto >= 0 && nfo.NumBoxText >= 0 && nfo.Tipo >= 0 && nfo.XML != "" && nfo.Icona != null)
                    layout.Add(nfo);
            }
            // OrderBy is stable, so the second sort makes NumBoxText the main key and keeps
            // NumBoxPhoto order within ties. Taking (photo 2, text 1), (photo 1, text 1), (photo
            // 1, text 0), the result starts with text 0, then photo 1, then photo 2.
            return layout.OrderBy(x => x.NumBoxPhoto).OrderBy(x => x.NumBoxText);
        }
        /// <summary>
        /// Builds one FiabaInfo per child of the first resolved node, sorted by Priorita.
        /// Categoria, CodeFiaba, Nome and Priorita must exist with the cast types, or the call
        /// throws. Option, Icona and Esempi are optional. Returns null when no Root exists.
        /// </summary>
        public IEnumerable GetFiabe(string NodoName)
        {
            List<string> nodi = new List<string>();
            if (NodoName.Contains(Separatore))
                foreach (string st in NodoName.Split(Separatore[0]))
                    nodi.Add(st);
            else
                nodi.Add(NodoName);
            TreeNode[] tnn = Nodes.Find("Root", true);
            if (tnn.Length == 0)
                return null;
            foreach (string st in nodi)
                tnn = tnn[0].Nodes.Find(st, false);
            List<FiabaInfo> layout = new List<FiabaInfo>();
            foreach (Nodo tn in tnn[0].Nodes)
            {
                FiabaInfo nfo = new FiabaInfo();
                nfo.Categoria = ((NodoValueString)tn.Nodes.FindChildByName("Categoria")).Valore;
                nfo.CodeFiaba = ((NodoValueString)tn.Nodes.FindChildByName("CodeFiaba")).Valore;
                if (tn.Nodes.FindChildByName("Option") != null)
                    nfo.OptionFiaba = ((NodoValueString)tn.Nodes.FindChildByName("Option")).Valore;
                else
                    nfo.OptionFiaba = "";
                // Replaces the two-character sequence "a`" with "à" in the displayed name.
                nfo.Nome = ((NodoValueString)tn.Nodes.FindChildByName("Nome")).Valore.Replace("a`", "à");
                nfo.Priorita = ((NodoValueInt)tn.Nodes.FindChildByName("Priorita")).Valore;

                TreeNode nd = tn.Nodes.FindChildByName("Icona");
                if (nd != null)
                {
                    FileDownloadInfo fInfo = new FileDownloadInfo();
                    fInfo.NomeFile = ((NodoValueSinkable)nd).FileName;
                    fInfo.TipoFile = (SyncFileType)((NodoValueSinkable)nd).FileType;
                    nfo.IcoTema = fInfo;
                }

                Nodo Esempi = tn.Nodes.FindChildByName("Esempi");
                if (Esempi != null)
                    foreach (Nodo nt in Esempi.Nodes)
                        if (nt is NodoValueSinkable)
                        {
                            FileDownloadInfo fInfo = new FileDownloadInfo();
                            fInfo.NomeFile = ((NodoValueSinkable)nt).FileName;
                            fInfo.TipoFile = (SyncFileType)((NodoValueSinkable)nt).FileType;
                            nfo.ImgEsempi.Add(fInfo);
                        }


                layout.Add(nfo);
            }
            return layout.OrderBy(x => x.Priorita);
        }

        /// <summary>
        /// Builds menu groups from the children of the first resolved node. Any child that has a
        /// "Disabilitato" child is skipped, whatever its value. Returns an empty list, not null,
        /// when no Root exists.
        /// </summary>
        public List<CommonData.StoreElement.GruppoCategoria> GetCategorieSilver(string NodoName)
        {
            List<string> nodi = new List<string>();
            if (NodoName.Contains(Separatore))
                foreach (string st in NodoName.Split(Separatore[0]))
                    nodi.Add(st);
            else
                nodi.Add(NodoName);
            TreeNode[] tnn = Nodes.Find("Root", true);
            if (tnn.Length == 0)
                return new List<CommonData.StoreElement.GruppoCategoria>();
            foreach (string st in nodi)
                tnn = tnn[0].Nodes.Find(st, false);
            List<CommonData.StoreElement.GruppoCategoria> layout = new List<CommonData.StoreElement.GruppoCategoria>();
            foreach (Nodo tn in tnn[0].Nodes)
            {
                if (tn.Nodes.FindChildByName("Disabilitato") == null)
                {
                    string TagNew = "";
                    if (tn.Nodes.FindChildByName("TagExtra") != null)
                        TagNew = ((NodoValueString)tn.Nodes.FindChildByName("TagExtra")).Valore;
                    CommonData.StoreElement.GruppoCategoria gc = new CommonData.StoreElement.GruppoCategoria()
                    {
                        Titolo = ((NodoValueString)tn.Nodes.FindChildByName("Nome")).Valore,
                        Sezione = ((NodoValueString)tn.Nodes.FindChildByName("Categoria")).Valore,
                        TagExtra = TagNew,
                        Priorita = ((NodoValueInt)tn.Nodes.FindChildByName("Priorita")).Valore,
                        IsExpanded = (tn.Nodes.FindChildByName("IsExpanded") != null)
                    };
                    // TagExtraTitolo, when present, replaces both the title and TagExtra. It also
                    // becomes the tag passed to every AddElement below.
                    if (tn.Nodes.FindChildByName("TagExtraTitolo") != null)
                    {
                        TagNew = ((NodoValueString)tn.Nodes.FindChildByName("TagExtraTitolo")).Valore;
                        gc.Titolo = TagNew;
                        gc.TagExtra = TagNew;
                    }
                    string[] ttls = null;
                    string[] tgs = null; 
                    // Subtitles and tags are read from the first available pair:
                    // SottoTitoliNewMenu/TagsNewMenu, then SottoTitoliNew/TagsNew, then
                    // SottoTitoli/Tags. The last pair is required when the others are absent.
                    if (tn.Nodes.FindChildByName("SottoTitoliNewMenu") != null)
                    {
                        ttls = ((NodoValueString)tn.Nodes.FindChildByName("SottoTitoliNewMenu")).Valore.Split('|');
                        tgs = ((NodoValueString)tn.Nodes.FindChildByName("TagsNewMenu")).Valore.Split('|');
                    }
                    else if (tn.Nodes.FindChildByName("SottoTitoliNew") != null)
                    {
                        ttls = ((NodoValueString)tn.Nodes.FindChildByName("SottoTitoliNew")).Valore.Split('|');
                        tgs = ((NodoValueString)tn.Nodes.FindChildByName("TagsNew")).Valore.Split('|');
                    }
                    else
                    {
                        ttls = ((NodoValueString)tn.Nodes.FindChildByName("SottoTitoli")).Valore.Split('|');
                        tgs = ((NodoValueString)tn.Nodes.FindChildByName("Tags")).Valore.Split('|');
                    }


                    // Pairs the lists by position. "A|B" with "t1|t2" adds (A, t1) and (B, t2).
                    // The tag list needs at least as many items as the title list.
                    for (int i = 0; i < ttls.Length; i++)
                        gc.AddElement(ttls[i], tgs[i], TagNew);
                    if (gc.Elements.Count > 0)
                        gc.Elements[0].IsSelected = true;
                    layout.Add(gc);

                }
            }
            if (layout.Count == 0) return layout;
            // Groups sort by Sezione, then by Priorita within a section.
            return layout.OrderBy(x => x.Sezione).ThenBy(x => x.Priorita).ToList();
        }
        
        /// <summary>
        /// Returns the themes under the first resolved node, sorted by Priorita. Direct float
        /// children named FixedPrice and SalePrice set prezzo and sconto, the last such child
        /// winning. When no Root exists it returns null before the prices are reset, so the
        /// caller's values stay as they were.
        /// </summary>
        public IEnumerable GetTemi(string NodoName,ref double prezzo,ref double sconto)
        {
            List<string> nodi = new List<string>();
            if (NodoName.Contains(Separatore))
                foreach (string st in NodoName.Split(Separatore[0]))
                    nodi.Add(st);
            else
                nodi.Add(NodoName);
            TreeNode[] tnn = Nodes.Find("Root", true);
            if (tnn.Length == 0)
                return null;
            foreach (string st in nodi)
                tnn = tnn[0].Nodes.Find(st, false);
            List<TemiInfo> layout = new List<TemiInfo>();
            prezzo = 0;
            sconto = 0;
            foreach (Nodo tn in tnn[0].Nodes)
            {
                // Float children with other names are neither prices nor themes. Every non-float
                // child is read as a theme, with Categoria, Nome and Priorita required.
                if (tn is NodoValueFloat)
                {
                    if (((NodoValueFloat)tn).Name == "FixedPrice")
                        prezzo =((NodoValueFloat)tn).Valore;
                    else if (((NodoValueFloat)tn).Name == "SalePrice")
                        sconto =((NodoValueFloat)tn).Valore;
                }
                else
                {
                    TemiInfo nfo = new TemiInfo();
                    nfo.Categoria = ((NodoValueString)tn.Nodes.FindChildByName("Categoria")).Valore;
                    nfo.Nome = ((NodoValueString)tn.Nodes.FindChildByName("Nome")).Valore.Replace("a`", "à");
                    nfo.Priorita = ((NodoValueInt)tn.Nodes.FindChildByName("Priorita")).Valore;

                    TreeNode nd = tn.Nodes.FindChildByName("Icona");
                    if (nd != null)
                    {
                        FileDownloadInfo fInfo = new FileDownloadInfo();
                        fInfo.NomeFile = ((NodoValueSinkable)nd).FileName;
                        fInfo.TipoFile = (SyncFileType)((NodoValueSinkable)nd).FileType;
                        nfo.IcoTema = fInfo;
                    }

                    Nodo Esempi = tn.Nodes.FindChildByName("Esempi");
                    if (Esempi != null)
                        foreach (Nodo nt in Esempi.Nodes)
                            if (nt is NodoValueSinkable)
                        {
                            FileDownloadInfo fInfo = new FileDownloadInfo();
                            fInfo.NomeFile = ((NodoValueSinkable)nt).FileName;
                            fInfo.TipoFile = (SyncFileType)((NodoValueSinkable)nt).FileType;
                            nfo.ImgEsempi.Add(fInfo);
                        }
                    Nodo Copertina = tn.Nodes.FindChildByName("Copertina");
                    if (Copertina != null)
                    {
                        // Each child of Copertina becomes a cover model. Its optional IDGrafica
                        // and its Layouts children, which must be NodoValueSinkable, fill the
                        // model.
                        foreach (Nodo nodoModello in Copertina.Nodes)
                        {
                            TemaInfoModelli inf = new TemaInfoModelli() { Type = ModelliType.Copertina };
                            Nodo xnr = nodoModello.Nodes.FindChildByName("IDGrafica");
                            if (xnr != null)
                                inf.IDGrafica =((NodoValueInt)xnr).Valore;
                            xnr = nodoModello.Nodes.FindChildByName("Layouts");
                            if(xnr !=null)
                                foreach (Nodo nodoLayout in xnr.Nodes)
                                {
                                    FileDownloadInfo fInfo = new FileDownloadInfo();
                                    fInfo.NomeFile = ((NodoValueSinkable)nodoLayout).FileName;
                                    fInfo.TipoFile = (SyncFileType)((NodoValueSinkable)nodoLayout).FileType;
                                    Nodo nodoBox = nodoLayout.Nodes.FindChildByName("Box");
                                    Nodo nodoImgLayout = nodoLayout.Nodes.FindChildByName("imgLayout");
                                    FileDownloadInfo boxImg= new FileDownloadInfo(); ;
                                    if (nodoImgLayout != null)
                                    {
                                        boxImg.NomeFile = ((NodoValueSinkable)nodoImgLayout).FileName;
                                        boxImg.TipoFile = (SyncFileType)((NodoValueSinkable)nodoImgLayout).FileType;
                                    }
                                    // A missing Box gives NumBox 0. A missing imgLayout leaves
                                    // IcoTema as an empty FileDownloadInfo rather than null.
                                    inf.Layouts.Add(new TemaLayout() { IcoTema = boxImg, LayoutTema = fInfo, NumBox = nodoBox != null ? ((NodoValueInt)nodoBox).Valore : 0 });
                                }
                            nfo.Modelli.Add(inf);
                        }
                    }
                    Nodo Pagine = tn.Nodes.FindChildByName("Pagine");
                    if (Pagine != null)
                    {
                        // Same reading as for Copertina, but each model is typed Pagina.
                        foreach (Nodo nodoModello in Pagine.Nodes)
                         {
                            TemaInfoModelli inf = new TemaInfoModelli() { Type = ModelliType.Pagina };
                            Nodo xnr = nodoModello.Nodes.FindChildByName("IDGrafica");
                            if (xnr != null)
                                inf.IDGrafica =((NodoValueInt)xnr).Valore;
                            xnr = nodoModello.Nodes.FindChildByName("Layouts");
                            if(xnr !=null)
                                 foreach (Nodo nodoLayout in xnr.Nodes)
                                 {
                                     FileDownloadInfo fInfo = new FileDownloadInfo();
                                     fInfo.NomeFile = ((NodoValueSinkable)nodoLayout).FileName;
                                     fInfo.TipoFile = (SyncFileType)((NodoValueSinkable)nodoLayout).FileType;
                                     Nodo nodoBox = nodoLayout.Nodes.FindChildByName("Box");
                                     Nodo nodoImgLayout = nodoLayout.Nodes.FindChildByName("imgLayout");
                                     FileDownloadInfo boxImg = new FileDownloadInfo(); ;
                                     if (nodoImgLayout != null)
                                     {
                                         boxImg.NomeFile =((NodoValueSinkable)nodoImgLayout).FileName;
                                         boxImg.TipoFile = (SyncFileType)((NodoValueSinkable)nodoImgLayout).FileType;
                                     }
                                     inf.Layouts.Add(new TemaLayout() { IcoTema = boxImg, LayoutTema = fInfo, NumBox = nodoBox != null ? ((NodoValueInt)nodoBox).Valore : 0 });
                                 }
                            nfo.Modelli.Add(inf);
                        }
                    }
                    layout.Add(nfo);
                }
            }
            return layout.OrderBy(x => x.Priorita);
        }
    }
}
