/*
 * Builds catalog objects for packs, grouped format details, ticket themes, design graphics and
 * cover items by reading configuration subtrees of this TreeView. Every public method finds its
 * subtree the same way. It splits the path on the first character of Separatore, finds a node
 * keyed "Root" anywhere in the tree, then goes down one level per segment by node key, taking the
 * first match each time. It then reads named children with FindChildByName and casts them to typed
 * value nodes, turning image nodes into FileDownloadInfo from their FileName and FileType. Each
 * method returns null when no Root node exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalroBex;
using System.Windows.Forms;
using CommonData;
using CommonData.NodoElements;

namespace CalroBex
{
    public partial class NodoManager : TreeView, INodoManager<NodoManager>
    {
        /// <summary>
        /// Returns the packs under the path NodoName as PackInfo objects, sorted by ascending
        /// Priorita, leaving out packs that have a NoSilver child or have expired. Only children of
        /// type NodoValueFormatoInfo are read; any other child is skipped.
        /// </summary>
        public IEnumerable GetPack(string NodoName)
        {
            // Path segments; a name without the separator is a single segment looked up directly
            // below Root. Only the first character of Separatore is used for splitting, so if
            // Separatore were "/", the name "A/B" would yield "A" then "B".
            List<string> l = new List<string>();
            if (NodoName.Contains(Separatore))
            {
                foreach (var segmento in NodoName.Split(Separatore[0]))
                {
                    l.Add(segmento);
                }
            }
            else
            {
                l.Add(NodoName);
            }

            // The true argument searches every level for a node whose key (Name) is "Root"; if
            // several exist, only the first one found is used as the starting point.
            TreeNode[] t = Nodes.Find("Root", true);

            //if nothing found return null
            if (t.Length == 0)
                return null;

            //scorre lista parole per cercare formato
            foreach (var segmento in l)
            {
                // Each pass replaces t with the matching direct children of the first node found
                // so far, so after the loop t[0] is the node at the end of the path.
                t = t[0].Nodes.Find(segmento, false);
            }

            //crea lista pacchetti
            var myList = new List<PackInfo>();
            // Every child is cast to Nodo by the foreach, so all children of the resolved node are
            // expected to be Nodo instances; packs are the NodoValueFormatoInfo ones among them.
            foreach (Nodo item in t[0].Nodes)
            {
                if (item is NodoValueFormatoInfo)
                {
                    NodoValueFormatoInfo format = (NodoValueFormatoInfo)item;
                    //verifica se c'é la flag NoSilver (non visualizzabile dal cliente)
                    if (format.Nodes.FindChildByName("NoSilver") == null)
                    {
                        PackInfo pi = new PackInfo();
                        pi.Nome = format.NomeFormato;

                        pi.DescrizioneBreve = format.DescBreve;
                        // The replacements run in order, so the period of "Offerta." becomes a
                        // colon before sentences are split onto new lines. For example, "Foto
                        // 10x15. Offerta. Sconto" becomes "Foto 10x15. Offerta: Sconto" and then
                        // "Foto 10x15." and "Offerta: Sconto" on two lines.
                        pi.Descrizione = format.DescEstesa.Replace("Offerta.", "Offerta:").Replace(" .", ".").Replace(". ", "." + Environment.NewLine);

                        // A DescPack child replaces the description built from DescEstesa entirely
                        // rather than adding to it, with each "a`" turned into "à".
                        if (format.Nodes.FindChildByName("DescPack") != null)
                        {
                            pi.Descrizione = ((NodoValueString)format.Nodes.FindChildByName("DescPack")).Valore.Replace("a`", "à");
                        }

                        if (format.Nodes.FindChildByName("Pack") != null)
                        {
                            pi.Pack = ((NodoValueString)format.Nodes.FindChildByName("Pack")).Valore.Replace("a`", "à");
                        }

                        if (format.Nodes.FindChildByName("Priorita") != null)
                        {
                            pi.Priorita = ((NodoValueInt)format.Nodes.FindChildByName("Priorita")).Valore;
                        }

                        TreeNode nImg;
                        Nodo formatiNode;

                        // Prices are kept as strings formatted with "C2", the currency format of
                        // the current culture with two decimals, so the text depends on the
                        // culture the process runs under.
                        if (format.Nodes.FindChildByName("Prezzo") != null)
                        {
                            pi.Prezzo = ((NodoValueFloat)format.Nodes.FindChildByName("Prezzo")).Valore.ToString("C2");
                        }
                        if (format.Nodes.FindChildByName("PrezzoPack") != null)
                        {
                            pi.PrezzoPack = ((NodoValueFloat)format.Nodes.FindChildByName("PrezzoPack")).Valore.ToString("C2");
                        }
                        if (format.Nodes.FindChildByName("DataScadenza") != null)
                        {
                            DateTime dataScadenza = DateTime.MinValue;
                            // TryParse leaves dataScadenza as DateTime.MinValue when the text does not parse,
                            // which makes the offer look expired to the filter at the end of the
                            // method.
                            DateTime.TryParse(((NodoValueString)format.Nodes.FindChildByName("DataScadenza")).Valore, out dataScadenza);
                            pi.DataScadenza = dataScadenza;
                        }

                        // imgFrame2 takes precedence. imgFrame is read only when imgFrame2 is
                        // missing, and with neither node ImgPack is left unset.
                        nImg = format.Nodes.FindChildByName("imgFrame2");
                        if (nImg != null)
                        {
                            FileDownloadInfo f = new FileDownloadInfo() { NomeFile = ((NodoValueSinkable)nImg).FileName, TipoFile = (SyncFileType)((NodoValueSinkable)nImg).FileType };
                            pi.ImgPack = f;
                        }
                        else
                        {
                            nImg = format.Nodes.FindChildByName("imgFrame");
                            if (nImg != null)
                            {
                                FileDownloadInfo f = new FileDownloadInfo() { NomeFile = ((NodoValueSinkable)nImg).FileName, TipoFile = (SyncFileType)((NodoValueSinkable)nImg).FileType };
                                pi.ImgPack = f;
                            }
                        }

                        // Formati always gets a new collection, so a pack without a Formati node
                        // ends up with an empty collection.
                        pi.Formati = new System.Collections.ObjectModel.ObservableCollection<PackFormatiInfo>();
                        formatiNode = format.Nodes.FindChildByName("Formati");
                        if (formatiNode != null)
                        {
                            // Each child's name is the format ID and its first child's name is the
                            // copy count. For example, a child "12" holding a child "3" gives
                            // IDFormato 12 and NumCopie 3.
                            foreach (Nodo formatoNode in formatiNode.Nodes)
                            {
                                int idFormato = 0;
                                int.TryParse(formatoNode.NomeReale, out idFormato);
                                int numCopie = 0;
                                if (formatoNode.Nodes.Count > 0)
                                {
                                    int.TryParse(((Nodo)formatoNode.Nodes[0]).NomeReale, out numCopie);
                                }
                                // Entries whose name is 0 or not an integer are dropped. A missing
                                // or non-numeric copy count is kept as 0.
                                if (idFormato != 0) { pi.Formati.Add(new PackFormatiInfo() { IDFormato = idFormato, NumCopie = numCopie }); }
                            }
                        }

                        myList.Add(pi);
                    }
                }
            }

            // The query is deferred, so the filter against DateTime.Today and the sort run when
            // the caller enumerates the result. Packs expiring today are kept because the
            // comparison is >= 0. OrderBy is stable, so packs with equal Priorita stay in tree
            // order.
            return myList.Where(x => x.DataScadenza.CompareTo(DateTime.Today) >= 0).OrderBy(x => x.Priorita);

        }

        /// <summary>
        /// Returns one DetailsFormatoRaggruppato per child of the resolved node, in tree order.
        /// Every child must be a NodoValueInt and must have Riga1, Riga2 and Riga3 string children,
        /// because these are cast without a null check; an empty Riga1 falls back to the label
        /// "Prezzo".
        /// </summary>
        public List<DetailsFormatoRaggruppato> GetDetailsGruppiFormati(string NodoName)
        {
            List<string> l = new List<string>();
            if (NodoName.Contains(Separatore))
            {
                foreach (var segmento in NodoName.Split(Separatore[0]))
                {
                    l.Add(segmento);
                }
            }
            else
            {
                l.Add(NodoName);
            }

            TreeNode[] t = Nodes.Find("Root", true);

            //if nothing found return null
            if (t.Length == 0)
                return null;

            //scorre lista parole per cercare formato
            foreach (var segmento in l)
            {
                t = t[0].Nodes.Find(segmento, false);
            }

            List<DetailsFormatoRaggruppato> myList = new List<DetailsFormatoRaggruppato>();
            DetailsFormatoRaggruppato info = null;
            foreach (Nodo item in t[0].Nodes)
            {
                info = new DetailsFormatoRaggruppato();
                //value del nodo è l'idformato
                info.IDFormato = ((NodoValueInt)item).Valore;
                info.RigaDettaglio1 = ((NodoValueString)item.Nodes.FindChildByName("Riga1")).Valore;
                info.RigaDettaglio2 = ((NodoValueString)item.Nodes.FindChildByName("Riga2")).Valore;
                info.RigaDettaglio3 = ((NodoValueString)item.Nodes.FindChildByName("Riga3")).Valore;
                if (info.RigaDettaglio1 == "")
                {
                    info.RigaDettaglio1 = "Prezzo";
                }
                // PrezzoDettaglio2 has three outcomes: unset when there is no PrezzoRiga2 node, an
                // empty string when its value is zero or negative, and a "C2" currency string
                // otherwise.
                if (item.Nodes.FindChildByName("PrezzoRiga2") != null)
                {
                    float prezzoRiga2 = ((NodoValueFloat)item.Nodes.FindChildByName("PrezzoRiga2")).Valore;
                    if (prezzoRiga2 > 0)
                    {
                        info.PrezzoDettaglio2 = prezzoRiga2.ToString("C2");
                    }
                    else
                    {
                        info.PrezzoDettaglio2 = "";
                    }
                }

                if (info != null)
                {
                    myList.Add(info);
                }
            }
            return myList;
        }

        /// <summary>
        /// Returns the ticket themes for one format. formato is added as the last path segment, so
        /// the walk ends one level below NodoName. Themes come from the children of the "Sfondi"
        /// node, in tree order; without that node the list is empty.
        /// </summary>
        public IEnumerable GetTemiBiglietti(string NodoName, string formato)
        {
            List<string> l = new List<string>();
            if (NodoName.Contains(Separatore))
            {
                foreach (var segmento in NodoName.Split(Separatore[0]))
                {
                    l.Add(segmento);
                }
            }
            else
            {
                l.Add(NodoName);
            }

            TreeNode[] t = Nodes.Find("Root", true);

            //if nothing found return null
            if (t.Length == 0)
                return null;

            //scorre lista parole per cercare formato
            l.Add(formato);
            foreach (var segmento in l)
            {
                t = t[0].Nodes.Find(segmento, false);
            }

            List<TemaBiglietto> myList = new List<TemaBiglietto>();
            // Sfondi is looked up under the node reached by the walk, which includes formato, so
            // every segment must have matched for t[0] to exist.
            Nodo sfondi = t[0].Nodes.FindChildByName("Sfondi");
            if (sfondi != null)
            {
                TemaBiglietto ti = null;
                foreach (Nodo item in sfondi.Nodes)
                {
                    ti = new TemaBiglietto();

                    // Titolo is required on every theme and on every graphic, because its lookup
                    // result is cast and read without a null check.
                    ti.Nome = ((NodoValueString)item.Nodes.FindChildByName("Titolo")).Valore;

                    Nodo icona = item.Nodes.FindChildByName("Icona");
                    if (icona != null)
                    {
                        FileDownloadInfo f = new FileDownloadInfo() { NomeFile = ((NodoValueSinkable)icona).FileName, TipoFile = (SyncFileType)((NodoValueSinkable)icona).FileType };
                        ti.Icona = f;
                    }
                    // All children of the theme are scanned, including Titolo and Icona; only
                    // those that have child nodes of their own are treated as graphics.
                    foreach (Nodo nodoGrafica in item.Nodes)
                    {
                        //controlla esistenza grafiche
                        if (nodoGrafica.Nodes.Count > 0)
                        {
                            // Each graphic starts with its Titolo as name. Interno, Esterno and
                            // Preview are optional and fill only the fields they cover.
                            GraficaBiglietto graf = new GraficaBiglietto() { Nome = ((NodoValueString)nodoGrafica.Nodes.FindChildByName("Titolo")).Valore };

                            icona = nodoGrafica.Nodes.FindChildByName("Interno");
                            NodoValueGraficaInfo gi = null;
                            GraficaWithImage gw = null;
                            if (icona != null)
                            {
                                int id = 0;
                                gi = (NodoValueGraficaInfo)icona;
                                gw = new GraficaWithImage() { IDGrafica = gi.IDGraficaDontCare, Nomegrafica = gi.Name };
                                //gestisce formati differenti
                                if (gi.Nodes.Find("IDFormato", true).FirstOrDefault() != null)
                                {
                                    gw.IDFormato = ((NodoValueInt)gi.Nodes.Find("IDFormato", true).FirstOrDefault()).Valore;
                                }
                                // The image of Interno is its first child, so Nodes[0] requires
                                // Interno to have at least one child.
                                icona = (Nodo)icona.Nodes[0];
                                if (icona != null)
                                {
                                    FileDownloadInfo f = new FileDownloadInfo() { NomeFile = ((NodoValueSinkable)icona).FileName, TipoFile = (SyncFileType)((NodoValueSinkable)icona).FileType };
                                    graf.Interno = f;
                                    gw.GraficaInfo = f;
                                    // The file ID is the numeric part of the file name, so
                                    // "1234.png" gives 1234; a name that is not an integer leaves
                                    // id at 0.
                                    int.TryParse(System.IO.Path.GetFileNameWithoutExtension(gw.GraficaInfo.NomeFile), out id);
                                    gw.GraficaInfo.IDFile = id;
                                }
                                graf.GraficaInterno = gw;
                            }
                            // Esterno is read the same way as Interno, reusing gi and gw. The
                            // values built for Interno are already stored in graf, so reassigning
                            // the variables leaves them in place.
                            icona = nodoGrafica.Nodes.FindChildByName("Esterno");
                            if (icona != null)
                            {
                                int id = 0;
                                gi = (NodoValueGraficaInfo)icona;
                                gw = new GraficaWithImage() { IDGrafica = gi.IDGraficaDontCare, Nomegrafica = gi.Name };
                                //gestisce formati differenti
                                if (gi.Nodes.Find("IDFormato", true).FirstOrDefault() != null)
                                {
                                    gw.IDFormato = ((NodoValueInt)gi.Nodes.Find("IDFormato", true).FirstOrDefault()).Valore;
                                }
                                icona = (Nodo)icona.Nodes[0];
                                if (icona != null)
                                {
                                    FileDownloadInfo f = new FileDownloadInfo() { NomeFile = ((NodoValueSinkable)icona).FileName, TipoFile = (SyncFileType)((NodoValueSinkable)icona).FileType };
                                    graf.Esterno = f;
                                    gw.GraficaInfo = f;
                                    int.TryParse(System.IO.Path.GetFileNameWithoutExtension(gw.GraficaInfo.NomeFile), out id);
                                    gw.GraficaInfo.IDFile = id;
                                }
                                graf.GraficaEsterno = gw;
                            }
                            // Preview is read from the node itself, with no nested image child,
                            // unlike Interno and Esterno.
                            icona = nodoGrafica.Nodes.FindChildByName("Preview");
                            if (icona != null)
                            {
                                FileDownloadInfo f = new FileDownloadInfo() { NomeFile = ((NodoValueSinkable)icona).FileName, TipoFile = (SyncFileType)((NodoValueSinkable)icona).FileType };
                                graf.Preview = f;
                            }

                            ti.Grafiche.Add(graf);
                        }
                    }
                    if (ti != null)
                    {
                        myList.Add(ti);
                    }
                }
            }
            return myList;
        }

        /// <summary>
        /// Returns the design templates under the child named formato of the resolved node. Each
        /// child of that node is a category. Each of the category's children other than PageIndex
        /// becomes one GraficaDesign, added in tree order without sorting by Priorita.
        /// </summary>
        public IEnumerable GetGraficheDesign(string NodoName, string formato)
        {
            List<string> l = new List<string>();
            if (NodoName.Contains(Separatore))
            {
                foreach (var segmento in NodoName.Split(Separatore[0]))
                {
                    l.Add(segmento);
                }
            }
            else
            {
                l.Add(NodoName);
            }

            TreeNode[] t = Nodes.Find("Root", true);

            //if nothing found return null
            if (t.Length == 0)
                return null;

            //scorre lista parole per cercare formato
            foreach (var segmento in l)
            {
                t = t[0].Nodes.Find(segmento, false);
            }

            //crea lista grafiche
            List<GraficaDesign> myList = new List<GraficaDesign>();
            // Unlike GetTemiBiglietti, formato is looked up by name with FindChildByName after the
            // walk instead of being a path segment; when it is missing, an empty list is returned.
            Nodo node = t[0].Nodes.FindChildByName(formato);
            if (node != null)
            {
                foreach (Nodo item in node.Nodes)
                {
                    GraficaDesign g = null;
                    string pagineLockate = "";
                    foreach (Nodo nodoGrafica in item.Nodes)
                    {
                        // The locked-page value applies only to templates that come after the
                        // PageIndex node in the same category, because pagineLockate is read when each
                        // GraficaDesign is created. If there are several PageIndex nodes, the last
                        // one seen replaces the earlier value; values are not accumulated. A value
                        // of 3, for example, gives "3;".
                        if (nodoGrafica.Name == "PageIndex")
                        {
                            if (nodoGrafica is NodoValueString)
                            {
                                pagineLockate = ((NodoValueString)nodoGrafica).Valore + ";";
                            }
                            else
                            {
                                pagineLockate = ((NodoValueInt)nodoGrafica).Valore + ";";
                            }
                        }
                        else
                        {
                            g = new GraficaDesign();
                            // The category name comes from NomeReale of the parent node, so all
                            // templates in one category share it.
                            g.Categoria = item.NomeReale;
                            if (nodoGrafica.Nodes.FindChildByName("Priorita") != null) { g.Priorita = ((NodoValueInt)nodoGrafica.Nodes.FindChildByName("Priorita")).Valore; }
                            g.PagineLockate = pagineLockate;

                            Nodo icona = nodoGrafica.Nodes.FindChildByName("Icona");
                            if (icona != null)
                            {
                                FileDownloadInfo f = new FileDownloadInfo() { NomeFile = ((NodoValueSinkable)icona).FileName, TipoFile = (SyncFileType)((NodoValueSinkable)icona).FileType };
                                g.Icona = f;
                            }

                            Nodo gSfondo = null;
                            // When the template node itself carries graphic info, its name becomes
                            // the design name and its GraficaDontCare child supplies the image;
                            // otherwise Nome and Grafica stay unset.
                            if (nodoGrafica is NodoValueGraficaInfo)
                            {
                                gSfondo = (NodoValueGraficaInfo)nodoGrafica;
                                GraficaWithImage gw = new GraficaWithImage() { IDGrafica = ((NodoValueGraficaInfo)gSfondo).IDGraficaDontCare, Nomegrafica = gSfondo.Name };
                                g.Nome = gSfondo.Name;
                                icona = nodoGrafica.Nodes.FindChildByName("GraficaDontCare");
                                if (icona != null)
                                {
                                    FileDownloadInfo f = new FileDownloadInfo() { NomeFile = ((NodoValueSinkable)icona).FileName, TipoFile = (SyncFileType)((NodoValueSinkable)icona).FileType };
                                    gw.GraficaInfo = f;
                                }

                                g.Grafica = gw;
                            }

                            // A Sfondo child must be a NodoValueGraficaInfo with at least one
                            // child, and that first child is the background image.
                            gSfondo = nodoGrafica.Nodes.FindChildByName("Sfondo");
                            if (gSfondo != null)
                            {
                                GraficaWithImage gw = new GraficaWithImage() { IDGrafica = ((NodoValueGraficaInfo)gSfondo).IDGraficaDontCare, Nomegrafica = gSfondo.Name };
                                icona = (Nodo)gSfondo.Nodes[0];
                                if (icona != null)
                                {
                                    FileDownloadInfo f = new FileDownloadInfo() { NomeFile = ((NodoValueSinkable)icona).FileName, TipoFile = (SyncFileType)((NodoValueSinkable)icona).FileType };
                                    gw.GraficaInfo = f;
                                }
                                g.Sfondo = gw;
                            }

                            gSfondo = nodoGrafica.Nodes.FindChildByName("TextLayout");
                            if (gSfondo != null)
                            {
                                // A TextLayout string that fails to deserialize is ignored: XMLWeb
                                // stays unset and the template is still added to the list.
                                try
                                {
                                    g.XMLWeb = CustomizedProduct.Deserialize(((NodoValueString)gSfondo).Valore);
                                }
                                catch (Exception)
                                { }
                            }

                            //aggiunge grafica a lista
                            if (g != null)
                            {
                                myList.Add(g);
                            }
                        }
                    }
                }
            }
            return myList;
        }

        /// <summary>
        /// Returns the cover items available in the given format, sorted by descending Priorita. An
        /// item is included only when its FormatiCopertina list has an entry whose Formato string
        /// equals formato exactly (case-sensitive) and it also has a ColoriMateriale node, because
        /// the add happens inside that branch.
        /// </summary>
        public IEnumerable GetCopertineIEN(string NodoName, string formato)
        {
            List<string> l = new List<string>();
            if (NodoName.Contains(Separatore))
            {
                foreach (var segmento in NodoName.Split(Separatore[0]))
                {
                    l.Add(segmento);
                }
            }
            else
            {
                l.Add(NodoName);
            }

            TreeNode[] t = Nodes.Find("Root", true);

            //if nothing found return null
            if (t.Length == 0)
                return null;

            //scorre lista parole per cercare formato
            foreach (var segmento in l)
            {
                t = t[0].Nodes.Find(segmento, false);
            }


            //creao lista
            List<OggettoIEN> listaIen = new List<OggettoIEN>();

            // Each child of the resolved node is one cover item; items without a FormatiCopertina
            // node are skipped.
            foreach (Nodo ien in t[0].Nodes)
            {
                Nodo formatiCopertina = ien.Nodes.FindChildByName("FormatiCopertina");
                if (formatiCopertina != null)
                {
                    Nodo formatoCopertina = null;
                    //verifica se formato copertina è specificato per l'extra
                    foreach (Nodo formatoNode in formatiCopertina.Nodes)
                    {
                        // Every format entry must have a Formato string child. The first matching
                        // entry wins, and later entries with the same format are ignored.
                        if (((NodoValueString)formatoNode.Nodes.FindChildByName("Formato")).Valore == formato)
                        {
                            formatoCopertina = formatoNode;
                            break;
                        }
                    }
                    //se c'é aggiunge oggettoIEN
                    if (formatoCopertina != null)
                    {
                        // Prezzo comes from the matched format entry, and the other fields come
                        // from the item. Priorita defaults to 0 when absent. Marca is the only
                        // text copied without turning "a`" into "à".
                        OggettoIEN ienAdd = new OggettoIEN()
                        {
                            NomeCommerciale = ((NodoValueString)ien.Nodes.FindChildByName("NomeCommerciale")).Valore.Replace("a`", "à"),
                            Materia = ((NodoValueString)ien.Nodes.FindChildByName("Materia")).Valore.Replace("a`", "à"),
                            Nome = ((NodoValueString)ien.Nodes.FindChildByName("Nome")).Valore.Replace("a`", "à"),
                            Prezzo = ((NodoValueFloat)formatoCopertina.Nodes.FindChildByName("Prezzo")).Valore,
                            Marca = ((NodoValueString)ien.Nodes.FindChildByName("Marca")).Valore,
                            CodiceListino = ((NodoValueString)ien.Nodes.FindChildByName("CodiceListino")).Valore.Replace("a`", "à"),
                            Priorita = ien.Nodes.FindChildByName("Priorita") != null ? ((NodoValueInt)ien.Nodes.FindChildByName("Priorita")).Valore : 0,
                        };

                        TreeNode icona = ien.Nodes.FindChildByName("Image");
                        if (icona != null)
                        {
                            FileDownloadInfo f = new FileDownloadInfo() { NomeFile = ((NodoValueSinkable)icona).FileName, TipoFile = (SyncFileType)((NodoValueSinkable)icona).FileType };
                            ienAdd.Image = f;
                        }

                        //aggiunge extra ai colori
                        Nodo coloriNode = ien.Nodes.FindChildByName("ColoriMateriale");
                        if (coloriNode != null)
                        {
                            // Each color becomes a nested OggettoIEN appended to Colori, and the
                            // Image and Preview steps then address it as the last element of
                            // Colori.
                            foreach (Nodo item in coloriNode.Nodes)
                            {
                                ienAdd.Colori.Add(new OggettoIEN()
                                {
                                    NomeCommerciale = ((NodoValueString)item.Nodes.FindChildByName("NomeCommerciale")).Valore.Replace("a`", "à"),
                                    Nome = item.Name.Replace("a`", "à"),
                                });

                                icona = item.Nodes.FindChildByName("Image");
                                if (icona != null)
                                {
                                    FileDownloadInfo f = new FileDownloadInfo() { NomeFile = ((NodoValueSinkable)icona).FileName, TipoFile = (SyncFileType)((NodoValueSinkable)icona).FileType };
                                    ienAdd.Colori[ienAdd.Colori.Count - 1].Image = f;
                                }

                                // Without its own Preview node, the color reuses its Image, which
                                // is itself null when the color has no Image node.
                                icona = item.Nodes.FindChildByName("Preview");
                                if (icona != null)
                                {
                                    FileDownloadInfo f = new FileDownloadInfo() { NomeFile = ((NodoValueSinkable)icona).FileName, TipoFile = (SyncFileType)((NodoValueSinkable)icona).FileType };
                                    ienAdd.Colori[ienAdd.Colori.Count - 1].Preview = f;
                                }
                                else
                                {
                                    ienAdd.Colori[ienAdd.Colori.Count - 1].Preview = ienAdd.Colori[ienAdd.Colori.Count - 1].Image;
                                }
                            }
                            listaIen.Add(ienAdd);
                        }
                    }
                }
            }

            // GetPack sorts ascending, but covers are ordered by descending Priorita. The sort is
            // deferred until the result is enumerated.
            return listaIen.OrderByDescending(x => x.Priorita);
        }
    }
}
