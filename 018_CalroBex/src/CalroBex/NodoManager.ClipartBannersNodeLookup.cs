/*
 * Turns a tree of named nodes, hosted in this TreeView, into lists the rest of the program uses:
 * clipart layouts for a given format, banners, links, and plain node lists. Most lookups resolve a
 * path the same way: split the name on the first character of Separatore, find a node named "Root"
 * anywhere in the tree, then go down one level per segment, keeping the first match each time. The
 * nodes found are read through named children, which are cast to typed value nodes
 * (NodoValueString, NodoValueInt, NodoValueSinkable) to fill the result objects. Helpers near the
 * end fill the property-name map and walk nodes to collect products and categories.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Xml;
using System.Windows;
using System.Windows.Media;
using CommonData.NodoElements;
using CommonData;
namespace CalroBex
{
    public partial class NodoManager: TreeView, INodoManager<NodoManager>
    {
        /// <summary>
        /// Builds one ClipArtRicordo per child of the path's last node, using the first layout
        /// grandchild whose "Formati" matches formato. Returns null when no Root exists, and an
        /// empty list when the path cannot be followed.
        /// </summary>
        public IEnumerable GetClipartCopertineRicordi(string NodoName, string formato)
        {
           
        // Path segments in order, e.g. "A/B" with a Separatore starting with '/' gives ["A", "B"];
        // a name without the separator is a single segment.
        List<string> lista = new List<string>();
            TreeNode[] py;
            //riconoscimento delle stringhe
            if (NodoName.Contains(Separatore))
            {
                foreach (var segmento in NodoName.Split(Separatore[0]))
                {
                    lista.Add(segmento);
                }
            }
            else
            {
                lista.Add(NodoName);
            }
            //ricerca del nodo root
            py = Nodes.Find("Root", true);
            // Nodes.Find with true searches the whole tree by node Name, so a "Root" at any depth
            // counts, and only the first one found is used.
            if (py.Length == 0) return null;

            foreach (string segmento in lista)
            {
                // Once a segment has no match, the descent stops and the empty array goes on to
                // the check below.
                if (py.Length == 0) break;
                // The search is not recursive, so each segment must be a direct child of the node
                // matched for the previous segment.
                py = py[0].Nodes.Find(segmento, false);
            }

            List<ClipArtRicordo> lstres = new List<ClipArtRicordo>();
            if (py.Length == 0) return lstres;
            foreach (Nodo term_py in py[0].Nodes)
            {
                Nodo nodoinfo = null;
                // Layouts are tried in tree order, and the first one whose format list matches
                // wins.
                foreach (Nodo nodoLayout in term_py.Nodes)
                {
                    if (nodoLayout.Nodes.FindChildByName("Formati") != null)
                    {
                        string valuestring = ((NodoValueString)(nodoLayout.Nodes.FindChildByName("Formati"))).Valore;
                        // This is a substring test, not an exact match: a Formati value of
                        // "10x15;13x18" matches formato "13x18", and also any formato that is part
                        // of it, such as "13x1".
                        if (valuestring.Contains(formato))
                        {
                            nodoinfo = nodoLayout;
                            break;
                        }
                    }
                }
                // Entries with no layout for this format are skipped entirely.
                if (nodoinfo == null) continue;
                ClipArtRicordo lay = new ClipArtRicordo() { Nome = term_py.Name };
                TreeNode _clipartnd;
                Nodo _pos;
                //1 Anteprima
                _clipartnd = term_py.Nodes.FindChildByName("ImgAnteprima");
                if (_clipartnd != null)
                {
                    FileDownloadInfo _info = new FileDownloadInfo();
                    _info.NomeFile = ((NodoValueSinkable)_clipartnd).FileName;
                    _info.TipoFile = (SyncFileType)((NodoValueSinkable)_clipartnd).FileType;
                    lay.Anteprima = _info;
                }
                //2 Font//5 MaxCaratteri//6 Priorita//7 Anteprima (imgClipart)
                _clipartnd = term_py.Nodes.FindChildByName("Font");
                if (_clipartnd != null)
                {
                    lay.FontFamily = ((NodoValueString)_clipartnd).Valore;
                }
                _clipartnd = term_py.Nodes.FindChildByName("MaxCaratteri");
                if (_clipartnd != null)
                {
                    lay.MaxLength = ((NodoValueInt)(_clipartnd)).Valore;
                }
                _clipartnd = term_py.Nodes.FindChildByName("Priorita");
                if (_clipartnd != null)
                {
                    lay.Priorita = ((NodoValueInt)_clipartnd).Valore;
                }
                _clipartnd = term_py.Nodes.FindChildByName("ImgClipArt");
                if (_clipartnd != null)
                {
                    FileDownloadInfo _infoClipart = new FileDownloadInfo();
                    _infoClipart.NomeFile = ((NodoValueSinkable)_clipartnd).FileName;
                    _infoClipart.TipoFile = (SyncFileType)((NodoValueSinkable)_clipartnd).FileType;
                    lay.Clipart = _infoClipart;
                }
                // A layout-level ClipArt/ImgClipArt, when present, overwrites the entry-level
                // Clipart set just above, because it is assigned later.
                _clipartnd = nodoinfo.Nodes.FindChildByName("ClipArt");
                if (_clipartnd != null)
                {
                    var _img = ((Nodo)_clipartnd).Nodes.FindChildByName("ImgClipArt");
                    if (_img != null)
                    {
                        FileDownloadInfo _infoClipart = new FileDownloadInfo();
                        _infoClipart.NomeFile = ((NodoValueSinkable)_img).FileName;
                        _infoClipart.TipoFile = (SyncFileType)((NodoValueSinkable)_img).FileType;
                        lay.Clipart = _infoClipart;
                    }
                    // Missing coordinates stay 0: with only X=5 and Width=100 the result is
                    // Rect(5, 0, 100, 0). A negative Width or Height makes the System.Windows.Rect
                    // constructor throw.
                    int x = 0, y = 0, w = 0, h = 0;
                    _pos = ((Nodo)_clipartnd).Nodes.FindChildByName("X");
                    if (_pos != null)
                    {
                        x = ((NodoValueInt)_pos).Valore;
                    }
                    _pos = ((Nodo)_clipartnd).Nodes.FindChildByName("Y");
                    if (_pos != null)
                    {
                        y = ((NodoValueInt)_pos).Valore;
                    }
                    _pos = ((Nodo)_clipartnd).Nodes.FindChildByName("Width");
                    if (_pos != null)
                    {
                        w = ((NodoValueInt)_pos).Valore;
                    }
                    _pos = ((Nodo)_clipartnd).Nodes.FindChildByName("Height");
                    if (_pos != null)
                    {
                        h = ((NodoValueInt)_pos).Valore;
                    }
                    lay.LayoutClipart = new Rect(x, y, w, h);
                }
                //3 Riga1//4 Riga2//5 Riga3//6 Data
                _clipartnd = nodoinfo.Nodes.FindChildByName("Riga1");
                if(_clipartnd!=null)
                {
                    _pos = ((Nodo)_clipartnd).Nodes.FindChildByName("Y");
                    if (_pos != null)
                    {
                        lay.PosRiga1 = ((NodoValueInt)_pos).Valore;
                    }
                    _pos = ((Nodo)_clipartnd).Nodes.FindChildByName("FontSize");
                    if (_pos != null)
                    {
                        lay.FontSizeRiga1 = ((NodoValueInt)_pos).Valore;
                    }

                }
                else
                {
                    // Same rule as the other text rows: with no Riga1 node, PosRiga1 gets -10000
                    // rather than the object's default.
                    lay.PosRiga1 = -10000;
                }

                _clipartnd = nodoinfo.Nodes.FindChildByName("Riga2");
                if (_clipartnd != null)
                {
                    _pos = ((Nodo)_clipartnd).Nodes.FindChildByName("Y");
                    if (_pos != null)
                    {
                        lay.PosRiga2 = ((NodoValueInt)_pos).Valore;
                    }
                    _pos = ((Nodo)_clipartnd).Nodes.FindChildByName("FontSize");
                    if (_pos != null)
                    {
                        lay.FontSizeRiga2 = ((NodoValueInt)_pos).Valore;
                    }

                }
                else
                {
                    lay.PosRiga2 = -10000;
                }

                _clipartnd = nodoinfo.Nodes.FindChildByName("Riga3");
                if (_clipartnd != null)
                {
                    _pos = ((Nodo)_clipartnd).Nodes.FindChildByName("Y");
                    if (_pos != null)
                    {
                        lay.PosRiga3 = ((NodoValueInt)_pos).Valore;
                    }
                    _pos = ((Nodo)_clipartnd).Nodes.FindChildByName("FontSize");
                    if (_pos != null)
                    {
                        lay.FontSizeRiga3 = ((NodoValueInt)_pos).Valore;
                    }

                }
                else
                {
                    lay.PosRiga3 = -10000;
                }

                // The date row follows the same pattern as the three text rows.
                _clipartnd = nodoinfo.Nodes.FindChildByName("Data");
                if (_clipartnd != null) 
                {
                    _pos = ((Nodo)_clipartnd).Nodes.FindChildByName("Y");
                    if (_pos != null)
                    {
                        lay.PosData = ((NodoValueInt)_pos).Valore;
                    }
                    _pos = ((Nodo)_clipartnd).Nodes.FindChildByName("FontSize");
                    if (_pos != null)
                    {
                        lay.FontSizeData = ((NodoValueInt)_pos).Valore;
                    }
                }
                else
                {
                    lay.PosData = -10000;
                }

                // Colour entries are the children of ColoriTesto. Each child's own value is the
                // colour description, and its name is the display name.
                Nodo _colorNxt = term_py.Nodes.FindChildByName("ColoriTesto");
                if (_colorNxt != null)
                {
                    foreach(Nodo ky in _colorNxt.Nodes)
                    {
                        // Names store "à" as "a`", so a child named "Citta`" shows as "Città".
                        ColoreTestoRicordo _col = new ColoreTestoRicordo() 
                        { 
                            DesColore = ((NodoValueString)ky).Valore,
                            Nome= ky.Name.Replace("a`", "à")
                        };
                        // Preview images are optional for each colour.
                        _clipartnd = ky.Nodes.FindChildByName("Preview");
                        if (_clipartnd != null)
                        {
                            FileDownloadInfo _info = new FileDownloadInfo();
                            _info.NomeFile = ((NodoValueSinkable)_clipartnd).FileName;
                            _info.TipoFile = (SyncFileType)((NodoValueSinkable)_clipartnd).FileType;
                            _col.Preview = _info;
                        }
                        lay.Colori.Add(_col);
                    }
                    lstres.Add(lay);
                }
            } 
           // Highest Priorita first; equal priorities keep tree order because OrderByDescending is
           // a stable sort. The sort is deferred until the caller enumerates the result.
           return lstres.OrderByDescending(x => x.Priorita); 
        }

        /// <summary>
        /// Builds a BannerInfo for each child of the path's last node, then returns only active
        /// banners, with the lowest Priorita first. Returns null when no Root exists.
        /// </summary>
        public IEnumerable GetBannerInfo(string NodoName)
        {
            List<string> lista = new List<string>();
            TreeNode[] py;
            //riconoscimento delle stringhe
            if (NodoName.Contains(Separatore))
            {
                foreach (var segmento in NodoName.Split(Separatore[0]))
                {
                    lista.Add(segmento);
                }
            }
            else
            {
                lista.Add(NodoName);
            }
            //ricerca del nodo root
            py = Nodes.Find("Root", true);
            if (py.Length == 0) return null;

            foreach (string segmento in lista)
            {
                // Unlike the clipart lookup, this loop has no check for a missing segment, so the
                // path is expected to exist in full.
                py = py[0].Nodes.Find(segmento, false);
            }

            List<BannerInfo> lstbanner = new List<BannerInfo>();
            // Each banner node needs Descrizione, Nome, Priorita, Link, DataInizio and
            // DataScadenza children, because their values are read with no null check.
            foreach (Nodo term_py in py[0].Nodes)
            {
                BannerInfo info = new BannerInfo();
                // "a`" in stored text becomes "à", as it does for colour names.
                info.Descrizione = ((NodoValueString)term_py.Nodes.FindChildByName("Descrizione")).Valore
                                      .Replace("a`", "à");
                info.Nome = ((NodoValueString)term_py.Nodes.FindChildByName("Nome")).Valore.Replace("a`","à");
                info.Priorita = ((NodoValueInt)term_py.Nodes.FindChildByName("Priorita")).Valore;

                info.LinkDesc = ((NodoValueString)term_py.Nodes.FindChildByName("Link")).Valore;

                // Only the presence of a NoClick child matters; its value is never read.
                info.IsClickOn = term_py.Nodes.FindChildByName("NoClick") == null;

                if (term_py.Nodes.FindChildByName("CodicePromo") != null)
                {
                    info.CodicePromo = ((NodoValueString)term_py.Nodes.FindChildByName("CodicePromo")).Valore;
                }

                // LinkPromoNew takes precedence over LinkPromo. With neither present, LinkPromo is
                // an empty string, not null.
                if (term_py.Nodes.FindChildByName("LinkPromoNew") != null)
                {
                    info.LinkPromo = ((NodoValueString)term_py.Nodes.FindChildByName("LinkPromoNew")).Valore;
                }
                else if (term_py.Nodes.FindChildByName("LinkPromo") != null)
                {
                    info.LinkPromo = ((NodoValueString)term_py.Nodes.FindChildByName("LinkPromo")).Valore;
                }
                else
                {
                    info.LinkPromo = "";
                }

                // Convert.ToDateTime parses with the current culture and throws FormatException on
                // text it cannot parse.
                info.DataShowStart = Convert.ToDateTime(((NodoValueString)term_py.Nodes.FindChildByName("DataInizio")).Valore);
                info.DataShowEnd = Convert.ToDateTime(((NodoValueString)term_py.Nodes.FindChildByName("DataScadenza")).Valore);
                // An image with a timer is preferred over the plain Banner image. With neither,
                // ImgBanner is not set.
                var x = term_py.Nodes.FindChildByName("BannerWithTimer");
                if (x != null)
                {
                    FileDownloadInfo fdi = new FileDownloadInfo();
                    fdi.NomeFile = ((NodoValueSinkable)x).FileName;
                    fdi.TipoFile = (SyncFileType)((NodoValueSinkable)x).FileType;
                    info.ImgBanner = fdi;
                }
                else
                {
                    x = term_py.Nodes.FindChildByName("Banner");
                    if (x != null)
                    {
                        FileDownloadInfo fdi = new FileDownloadInfo();
                        fdi.NomeFile = ((NodoValueSinkable)x).FileName;
                        fdi.TipoFile = (SyncFileType)((NodoValueSinkable)x).FileType;
                        info.ImgBanner = fdi;
                    }
                }

                // Default size, which the Width and Height children override when present.
                info.Width = 674;
                info.Height = 166;

                x = term_py.Nodes.FindChildByName("Width");
                if (x != null)
                {
                    info.Width = ((NodoValueInt)x).Valore;
                }
                // HeightWithTimer wins over Height, matching how the image was chosen above.
                x = term_py.Nodes.FindChildByName("HeightWithTimer");
                if (x != null)
                {
                    info.Height = ((NodoValueInt)x).Valore;
                }
                else
                {
                    x = term_py.Nodes.FindChildByName("Height");
                    if (x != null)
                    {
                        info.Height = ((NodoValueInt)x).Valore;
                    }
                }

                x = term_py.Nodes.FindChildByName("TimerDescrizione");
                if (x != null)
                {
                    info.TimerDescrizione = ((NodoValueString)x).Valore;
                }

                x = term_py.Nodes.FindChildByName("Foreground");
                if (x != null)
                {
                    info.ForeColor = ((NodoValueString)x).Valore;
                }

                lstbanner.Add(info);
            }

            // Filtering and sorting are deferred. Unlike the clipart list, this sorts ascending,
            // so a Priorita of 1 comes before 5.
            return lstbanner.Where(x => x.IsActive()).OrderBy(x => x.Priorita); 
        }

        /// <summary>
        /// Collects the string-valued children of the path's last node as links, and makes sure a
        /// "Pagamento" entry exists. Returns an empty collection, never null, when no Root exists.
        /// </summary>
        public ObservableCollection<NodoValueString> GetLinks(string NodoName)
        {
            List<string> lista = new List<string>();
            ObservableCollection<NodoValueString> lstres = new ObservableCollection<NodoValueString>();
            TreeNode[] py;
            //riconoscimento delle stringhe
            if (NodoName.Contains(Separatore))
            {
                foreach (var segmento in NodoName.Split(Separatore[0]))
                {
                    lista.Add(segmento);
                }
            }
            else
            {
                lista.Add(NodoName);
            }
            //ricerca del nodo root
            py = Nodes.Find("Root", true);
            if (py.Length == 0) return lstres;

            foreach (string segmento in lista)
            {
                py = py[0].Nodes.Find(segmento, false);
            }

            // Children that are not NodoValueString are ignored, though each child must still cast
            // to Nodo.
            foreach (Nodo term_py in py[0].Nodes)
            {
                if (term_py is NodoValueString)
                {
                    // The tree node itself is added, not a copy, so the replacement below also
                    // changes the value stored in the tree.
                    lstres.Add((NodoValueString)term_py);
                    lstres[lstres.Count - 1].Valore = lstres[lstres.Count - 1].Valore.Replace(".//", "://");
                }
            }

            // The name test ignores case, so "PAGAMENTO" or "pagamento" in the tree stops the
            // default from being added.
            var nodo = lstres.Where(x => x.Name.ToLower() == "pagamento").FirstOrDefault();
            if (nodo == null)
            {
                // The default payment link is added only to the returned collection, not to the
                // tree.
                lstres.Add(new NodoValueString() { Name = "Pagamento", Valore = "http://pay.shop.example/?IDOrdine="});
            }

            return lstres;
        }

        /// <summary>
        /// The search starts from the top-level node collection, so every root is included.
        /// </summary>
        public Nodo GetNodoByFormato(int IDFormato)
        {
            return NodoByID(this.Nodes, IDFormato);
        }

        public Nodo GetNodoByIDGrafica(int IDGrafica)
        {
            return NodoByIDGrafica(this.Nodes, IDGrafica);
        }

        public Nodo GetNodoByTagGrafica(string TagGrafica)
        {
            return NodoByTag(this.Nodes, TagGrafica);
        }

        /// <summary>
        /// Returns every node matching the last path segment under the first match of each earlier
        /// segment, so siblings that share a name are all returned. Returns an empty list when Root
        /// or any segment is missing.
        /// </summary>
        public List<Nodo> GetListaNodi(string NodoName)
        {
            List<string> lista = new List<string>();
            TreeNode[] py;
            List<Nodo> res = new List<Nodo>();
            //riconoscimento delle stringhe
            if (NodoName.Contains(Separatore))
            {
                foreach (var segmento in NodoName.Split(Separatore[0]))
                {
                    lista.Add(segmento);
                }
            }
            else
            {
                lista.Add(NodoName);
            }
            //ricerca del nodo root
            py = Nodes.Find("Root", true);

            foreach (string segmento in lista)
            {
                // After a failed segment the array stays empty, and the remaining segments are
                // skipped.
                if (py.Length == 0) continue;
                py = py[0].Nodes.Find(segmento, false);
            }

            // Each match must be a Nodo, or the foreach cast throws.
            foreach (Nodo item in py)
            {
                res.Add(item);
            }
            return res;
        }

        /// <summary>
        /// Looks two levels below each given node for a grandchild whose Text is "ID" and whose
        /// string value equals valoreID, and returns that grandchild's parent. Returns the first
        /// hit in list and tree order, or null.
        /// </summary>
        public Nodo VerificaIdNodo(List<Nodo> lista, string valoreID)
        {
            foreach (Nodo item in lista)
            {
                foreach (Nodo nodoFiglio in item.Nodes)
                {
                    foreach (Nodo nodoNipote in nodoFiglio.Nodes)
                    {
                        // Text, not Name, is compared here, so a node's display text must be
                        // exactly "ID".
                        if (nodoNipote.Text == "ID")
                        {
                            // Ordinal, case-sensitive string equality; a grandchild with Text "ID"
                            // must be a NodoValueString or the cast throws.
                            if (((NodoValueString)nodoNipote).Valore == valoreID)
                            {
                                return nodoFiglio;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Flattens the direct children of every node that GetListaNodi returns for the same path,
        /// in order.
        /// </summary>
        public List<Nodo> GetChildNodes(string NodoName)
        {
            List<Nodo> res = new List<Nodo>();
            var search = GetListaNodi(NodoName);
            foreach (var item in search)
            {
                foreach (Nodo nodoFiglio in item.Nodes)
                {
                    res.Add(nodoFiglio);
                }
            }
            return res;
        }

        /// <summary>
        /// Every node named "Root" anywhere in the tree, found by the same full-tree search the
        /// lookups use.
        /// </summary>
        public List<Nodo> GetAllNodi()
        {
            TreeNode[] py = Nodes.Find("Root", true);
            List<Nodo> res = new List<Nodo>();
            foreach (Nodo item in py)
            {
                res.Add(item);
            }
            return res;
        }

        #region metodi extra xml

        /// <summary>
        /// Gives read-only access to the readerXML field; this class has no setter for it.
        /// </summary>
        public XmlReader ReaderXML
        {
            get { return readerXML; }
        }

        /// <summary>
        /// Fills nomiProperties with pairs that map a short key to a longer name, e.g. "Opz" to
        /// "Opzionale" and "NumMin" to "NMinCopie". Clearing first means each call starts from an
        /// empty map.
        /// </summary>
        private void BindingProperties()
        {
            nomiProperties.Clear();
            nomiProperties.Add("Nome", "NomeFormato");
            nomiProperties.Add("Tipo", "Tipo");
            nomiProperties.Add("Formato", "Formato");

            nomiProperties.Add("DescBreve", "DescBreve");
            nomiProperties.Add("DescEstesa", "DescEstesa");

            nomiProperties.Add("NumMin", "NMinCopie");
            nomiProperties.Add("PixGreen", "PixGreen");
            nomiProperties.Add("PixYellow", "PixYellow");
            nomiProperties.Add("PixResize", "PixResize");
            nomiProperties.Add("JPEGQuality", "JPEGQuality");

            nomiProperties.Add("Fotografico", "Fotografico");
            nomiProperties.Add("NumMax", "NMaxCopie");
            nomiProperties.Add("LinkDesc", "LinkDesc");

            nomiProperties.Add("Prezzo", "Prezzo");
            nomiProperties.Add("Numero", "Numero");
            nomiProperties.Add("Valuta", "Valuta");
            nomiProperties.Add("XProp", "XProp");
            nomiProperties.Add("YProp", "YProp");
            nomiProperties.Add("MaxClVers", "MaxClVers");
            nomiProperties.Add("MinClVers", "MinClVers");
            nomiProperties.Add("Value", "Valore");

            nomiProperties.Add("CopW", "CopWidth");
            nomiProperties.Add("CopH", "CopHeight");
            nomiProperties.Add("CopSupW", "CopSupWidth");
            nomiProperties.Add("CopSupH", "CopSupHeight");
            nomiProperties.Add("CopAntX", "CopAntX");
            nomiProperties.Add("CopAntY", "CopAntY");
            nomiProperties.Add("CopSetPageW", "CopSetPageW");
            nomiProperties.Add("CopSetPageH", "CopSetPageH");
            nomiProperties.Add("DorsoX", "DorsoX");
            nomiProperties.Add("DorsoY", "DorsoY");
            nomiProperties.Add("DorsoW", "DorsoW");
            nomiProperties.Add("DorsoH", "DorsoH");
            nomiProperties.Add("FaiPersDorso", "CustomDorso");

            nomiProperties.Add("CopX", "CopX");
            nomiProperties.Add("CopY", "CopY");
            nomiProperties.Add("CopFaccW", "CopFaccW");
            nomiProperties.Add("CopFaccH", "CopFaccH");
            nomiProperties.Add("FaiPersCopPost", "CustomCopPost");
            nomiProperties.Add("DPI", "DPI");
            nomiProperties.Add("QualRed", "QualRed");
            nomiProperties.Add("QualRedYellow", "QualRedYellow");
            nomiProperties.Add("QualYellowGreen", "QualYellowGreen");
            nomiProperties.Add("QualGreen", "QualGreen");
            nomiProperties.Add("FileType", "FileType");
            nomiProperties.Add("FileName", "FileName");
            nomiProperties.Add("Opz", "Opzionale");
            nomiProperties.Add("PagIniz", "PagIniziale");
            nomiProperties.Add("PagFin", "PagFinale");
            nomiProperties.Add("FoglioW", "FoglioWidth");
            nomiProperties.Add("FoglioH", "FoglioHeight");
            nomiProperties.Add("FoglioSupW", "FoglioSupW");
            nomiProperties.Add("FoglioSupH", "FoglioSupH");
            nomiProperties.Add("SogliaQualRes", "SogliaQualRes");
            nomiProperties.Add("IDGrafDC", "IDGraficaDontCare");
            nomiProperties.Add("Rapporto", "Rapporto");
        }
        #endregion

        #region metodi fai da te x prodotti

        /// <summary>
        /// Depth-first walk that turns format-info nodes into products. Plain Node entries are only
        /// descended into, and nodes of any other type, including the children of format-info
        /// nodes, are not visited.
        /// </summary>
        private void ProductByNodo(Nodo nd, ref List<ProductInfo> elementi, Boolean IsBrivobex)
        {
            if (nd.TipoNodo == tagNodeType.ValueFormatoInfo)
            { 
                // GetRenderProduct may return null, and then nothing is added.
                ProductInfo p = GetRenderProduct(nd, IsBrivobex); 
                if (p != null)
                {
                    elementi.Add(p);
                    // Index is set after the product is added, so it is 1-based: the first product
                    // gets 1, the third gets 3.
                    p.ItemInfo.Index = elementi.Count;
                }
            }
            
            if (nd.TipoNodo == tagNodeType.Node)
            {
                foreach (Nodo n in nd.Nodes)
                {
                    ProductByNodo(n, ref elementi, IsBrivobex);
                }
            }        
        }

        /// <summary>
        /// Records nd as a category with its direct child categories. It does not recurse, so
        /// deeper levels need their own calls.
        /// </summary>
        private void CatByNodo(Nodo nd, ref Dictionary<TreeNode, List<TreeNode>> cat)
        {
            if (nd.TipoNodo == tagNodeType.Node)
            {
                // The key is added only once, so calling again for the same node does not throw on
                // Add.
                if (!cat.ContainsKey(nd))
                    cat.Add(nd, new List<TreeNode>());
            }
            foreach (Nodo n in nd.Nodes)
            {
                // Only children of type Node count as sub-categories; value children are ignored.
                if (n.TipoNodo == tagNodeType.Node)
                    cat[nd].Add(n);
            }
        }
        #endregion
        /// <summary>
        /// Searches only the direct children of nd, not deeper descendants.
        /// </summary>
        public static Nodo GetNodoByName(Nodo nd, string Name)
        {
            return nd.Nodes.FindChildByName(Name);
        }

    }
}
