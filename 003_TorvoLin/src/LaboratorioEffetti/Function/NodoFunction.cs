/*
 * Links graphic families to the catalog nodes that hold them and builds UI collections of effect
 * items from App.ListinoGrafiche. The constructor fills a fixed family-to-node table for frames,
 * filters and masks. Each lookup that uses the table reads each node's category tree, skips
 * categories that have a "NoSilver" child, and turns matching graphics into family-specific
 * AppEffetti objects through CreaAppEffetti. Callers can list the categories of a family, list the
 * graphics in a category, find one graphic by ID, or split flagged graphics into top and trending
 * lists sorted by priority.
 */
using CommonData;
using FxTool.DataModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace TorvoLin.LaboratorioEffetti.Function
{
    public class NodoFunction
    {
        /// <summary>
        /// Pairs a graphic family with the name of the catalog node that holds its graphics.
        /// </summary>
        public struct StrTagNodo
        {
            public TagFxFamiglia TagFamiglia;
            public string Nodo;
        }

        /// <summary>
        /// Filled once by the constructor. Its order matters to CiclaGraficheXML, which returns the
        /// first match while scanning families in table order.
        /// </summary>
        List<NodoFunction.StrTagNodo> listaStrTagNodo;
        public List<NodoFunction.StrTagNodo> ListaStrTagNodo
        {
            get { return listaStrTagNodo; }
        }

        public NodoFunction()
        {
            listaStrTagNodo = null;
            PopolaListaStrTagNodo();
        }

        /// <summary>
        /// Appends one entry each for Cornici, Filtri and Maschere. Effetti has no entry, so no
        /// lookup driven by this table ever reaches the Effetti branch of CreaAppEffetti.
        /// </summary>
        private void PopolaListaStrTagNodo()
        {
            if (listaStrTagNodo == null)
            {
                listaStrTagNodo = new List<NodoFunction.StrTagNodo>();
            }
            StrTagNodo stn;

            stn = new StrTagNodo();
            stn.TagFamiglia = TagFxFamiglia.Cornici;
            stn.Nodo = "CorniciSilver";
            listaStrTagNodo.Add(stn);

            stn = new StrTagNodo();
            stn.TagFamiglia = TagFxFamiglia.Filtri;
            stn.Nodo = "FiltriSilver";
            listaStrTagNodo.Add(stn);

            stn = new StrTagNodo();
            stn.TagFamiglia = TagFxFamiglia.Maschere;
            stn.Nodo = "MaschereSilver";
            listaStrTagNodo.Add(stn);
        }

        /// <summary>
        /// Ritorna la lista delle categorie di grafiche corrispondenti al TagFamiglia ed al Nodo
        /// </summary>
        /// <param name="tag">
        /// Il TagFxFamiglia corrispondente al nodo a cui risalire
        /// </param>
        /// <returns>
        /// ObservableCollection di CategoriaDettDM
        /// </returns>
        public System.Collections.ObjectModel.ObservableCollection<CategoriaDettDM> GetListaCategorieDett(TagFxFamiglia tag)
        {
            // For a family missing from the table, FirstOrDefault returns a default struct whose
            // Nodo is null. The method then returns an empty collection instead of throwing.
            string Nodo = listaStrTagNodo.FirstOrDefault(x => x.TagFamiglia == tag).Nodo;

            ObservableCollection<CategoriaDettDM> lista = new ObservableCollection<CategoriaDettDM>();
            if (!string.IsNullOrEmpty(Nodo))
            {
                // The dictionary keys are the category nodes under the family node, and only the
                // keys are used here.
                Dictionary<TreeNode, List<TreeNode>> dic = App.ListinoGrafiche.GetTreeView(Nodo);
                CategoriaDettDM cat = null;
                int idcat = 0;
                foreach (TreeNode nodo in dic.Keys)
                {
                    idcat++;
                    // Leaves out categories flagged with a "NoSilver" child and the "PiuUsati"
                    // category.
                    if ((CommonData.NodoElements.ExtensionMethods.FindChildByName(nodo.Nodes, "NoSilver")) == null && nodo.Name != "PiuUsati")
                    {
                        cat = new CategoriaDettDM(nodo.Name, tag, Nodo);
                        lista.Add(cat);
                    }
                }
            }
            return lista;
        }

        /// <summary>
        /// Builds the catalog path by joining node and category with the "æ" separator. For
        /// example, node "FiltriSilver" and category "Bianco" give "FiltriSilveræBianco". An empty
        /// category uses the node alone, and an empty or null node returns an empty list without
        /// touching the catalog.
        /// </summary>
        private List<GraficaWithImage> GetListaGrafiche(string Nodo, string Categoria)
        {
            if (string.IsNullOrEmpty(Nodo))
            {
                return new List<GraficaWithImage>();
            }


            string nod = Nodo;
            if (Categoria != "")
            {
                nod = nod + "æ" + Categoria;
            }
            return (List<GraficaWithImage>)App.ListinoGrafiche.GetListaGrafiche(nod, "");


        }

        /// <summary>
        /// Ritorna la lista delle grafiche corrispondenti al TagFamiglia, al Nodo e alla categoria
        /// </summary>
        /// <param name="tagFamiglia">
        /// TagFxFamiglia
        /// </param>
        /// <param name="Nodo">
        /// Nodo corrispondente a cui risalire
        /// </param>
        /// <param name="Categoria">
        /// Categoria a cui risalire
        /// </param>
        /// <returns>
        /// ObservableCollection di AppEffetti
        /// </returns>
        public System.Collections.ObjectModel.ObservableCollection<AppEffetti> GetListaGrafiche(string Nodo, string Categoria, TagFxFamiglia tagFamiglia)
        {
            List<GraficaWithImage> demaData = GetListaGrafiche(Nodo, Categoria);

            ObservableCollection<AppEffetti> lista = new ObservableCollection<AppEffetti>();

            AppEffetti app;
            foreach (GraficaWithImage graficaData in demaData)
            {
                app = CreaAppEffetti(tagFamiglia, graficaData, Nodo, Categoria);
                // CreaAppEffetti returns null only because of the family, never because of the
                // graphic. So either every graphic is added, or, for a family with no AppEffetti
                // subtype, the result is empty.
                if (app == null)
                    break;
                lista.Add(app);
            }
            return lista;
        }

        /// <summary>
        /// Holds the two results of CreaListeTop_Tendenza: flagged-top items and trending items.
        /// </summary>
        public struct ListeIsTopDiTendenza
        {
            public ObservableCollection<AppEffetti> ListaIsTop;
            public ObservableCollection<AppEffetti> ListaDiTendenza;
        }

        /// <summary>
        /// Crea la lista degli effetti marcati come IsTop e quelli marcati come Teneza
        /// </summary>
        /// <param name="listaEffettiFX">
        /// Lista degli effetti da utilizzare per la selezione
        /// </param>
        /// <param name="listaMultifotoTOP">
        /// lista delle fotominiature con samla Top
        /// </param>
        /// <returns>
        /// Struttura composta da due collection
        /// </returns>
        public ListeIsTopDiTendenza CreaListeTop_Tendenza(ObservableCollection<AppEffetti> listaEffettiFX, List<AppEffetti> listaMultifotoTOP)
        {
            ListeIsTopDiTendenza Liste = new ListeIsTopDiTendenza();

            Liste.ListaIsTop = new ObservableCollection<AppEffetti>();
            Liste.ListaDiTendenza = new ObservableCollection<AppEffetti>();

            ObservableCollection<AppEffetti> StoreViewListIsTop = new ObservableCollection<AppEffetti>();
            ObservableCollection<AppEffetti> StoreViewListDiTendenza = new ObservableCollection<AppEffetti>();

            // The top list starts with the caller's effects already flagged IsTop and with the
            // multi-photo tops, ahead of any catalog graphic.
            listaEffettiFX.Where(x => x.IsTop == true).ToList().ForEach(x => StoreViewListIsTop.Add(x));
            listaMultifotoTOP.ForEach(x => StoreViewListIsTop.Add(x));

            // Not reset per graphic, so an IsTop graphic without its own PrioritaTop takes the
            // last priority read. After a graphic with PrioritaTop 3, such a graphic also gets 3.
            int priorita = 0;
            bool istop = false;
            bool ditendenza = false;

            foreach (NodoFunction.StrTagNodo nodoDati in listaStrTagNodo)
            {
                foreach (TreeNode nodo in App.ListinoGrafiche.GetTreeView(nodoDati.Nodo).Keys)
                {
                    if ((CommonData.NodoElements.ExtensionMethods.FindChildByName(nodo.Nodes, "NoSilver")) == null)
                    {
                        // Each graphic node's own children carry the "IsTop", "PrioritaTop" and
                        // "DiTendenza" markers, found by name.
                        foreach (CalroBex.Nodo nodoGra in nodo.Nodes)
                        {
                            istop = false;
                            ditendenza = false;
                            if ((CommonData.NodoElements.ExtensionMethods.FindChildByName(nodoGra.Nodes, "IsTop")) != null)
                            {
                                istop = true;
                            }
                            if ((CommonData.NodoElements.ExtensionMethods.FindChildByName(nodoGra.Nodes, "PrioritaTop")) != null)
                            {
                                // The PrioritaTop child is read as a CalroBex.NodoValueInt and its
                                // Valore becomes the priority.
                                priorita = ((CalroBex.NodoValueInt)(CommonData.NodoElements.ExtensionMethods.FindChildByName(nodoGra.Nodes, "PrioritaTop"))).Valore;
                            }
                            if ((CommonData.NodoElements.ExtensionMethods.FindChildByName(nodoGra.Nodes, "DiTendenza")) != null)
                            {
                                ditendenza = true;
                            }

                            if (istop || ditendenza)
                            {
                                //Quindi anche da selezionare
                                GraficaWithImage gr = App.ListinoGrafiche.GetGraficaElements((CalroBex.NodoValueGraficaInfo)nodoGra);
                                // A graphic flagged both ways yields one AppEffetti object, and
                                // that same object is placed in both lists.
                                AppEffetti AppEffetti = CreaAppEffetti(nodoDati.TagFamiglia, gr, nodoDati.Nodo, nodo.Name);
                                if (AppEffetti != null)
                                {
                                    if (istop)
                                    {
                                        AppEffetti.IsTop = true;
                                        AppEffetti.PrioritaTop = priorita;
                                        StoreViewListIsTop.Add(AppEffetti);
                                    }
                                    if (ditendenza)
                                    {
                                        // Every trending item gets priority 0, so the later sort
                                        // leaves the trending list in catalog scan order.
                                        AppEffetti.PrioritaDiTendenza = 0;
                                        StoreViewListDiTendenza.Add(AppEffetti);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // LINQ OrderBy is stable, so items with equal PrioritaTop keep their insertion order:
            // caller's effects, then multi-photo tops, then catalog graphics.
            List<AppEffetti> listaIsTop = StoreViewListIsTop.OrderBy(x => x.PrioritaTop).ToList();
            List<AppEffetti> listaDiTendenza = StoreViewListDiTendenza.OrderBy(x => x.PrioritaDiTendenza).ToList();

            Liste.ListaIsTop = new ObservableCollection<AppEffetti>();
            Liste.ListaDiTendenza = new ObservableCollection<AppEffetti>();

            listaIsTop.ForEach(x => Liste.ListaIsTop.Add(x));
            listaDiTendenza.ForEach(x => Liste.ListaDiTendenza.Add(x));

            return Liste;
        }

        /// <summary>
        /// Searches families in table order and categories in tree order for the graphic with the
        /// given IDGrafica. It stops at the first match and returns null when no category outside
        /// "NoSilver" holds it.
        /// </summary>
        public AppEffetti CiclaGraficheXML(int IDGrafica)
        {
            string Nodo = "";
            string Categoria = "";
            TagFxFamiglia tagFamiglia = 0;
            AppEffetti ret = null;

            GraficaWithImage gr = null;
            foreach (NodoFunction.StrTagNodo nodoDati in listaStrTagNodo)
            {
                // The inner break leaves only the category loop. This check then ends the family
                // loop once a match has been found.
                if (gr != null)
                    break;
                foreach (TreeNode nodo in App.ListinoGrafiche.GetTreeView(nodoDati.Nodo).Keys)
                {
                    if ((CommonData.NodoElements.ExtensionMethods.FindChildByName(nodo.Nodes, "NoSilver")) == null)
                    {
                        // Loads the full graphic list of each category in turn until one contains
                        // the ID.
                        gr = GetListaGrafiche(nodoDati.Nodo, nodo.Name).Where(graf => graf.IDGrafica == IDGrafica).FirstOrDefault();
                        if (gr != null)
                        {
                            Nodo = nodoDati.Nodo;
                            Categoria = nodo.Name;
                            tagFamiglia = nodoDati.TagFamiglia;
                            break;
                        }
                    }
                }
            }

            if (gr != null)
            {
                ret = CreaAppEffetti(tagFamiglia, gr, Nodo, Categoria);
            }
            return ret;
        }

        /// <summary>
        /// Picks the AppEffetti subtype from the family and copies title, graphic, node and
        /// category into it. Any other family returns null, which callers treat as no item.
        /// </summary>
        private AppEffetti CreaAppEffetti(TagFxFamiglia tagFamiglia, GraficaWithImage graficWithImg, string Nodo, string Categoria)
        {
            AppEffetti app = null;

            if (tagFamiglia == TagFxFamiglia.Effetti)
            {
                app = new AppEffettiDM();
            }
            else if (tagFamiglia == TagFxFamiglia.Filtri)
            {
                app = new AppFiltriDM();
            }
            else if (tagFamiglia == TagFxFamiglia.Cornici)
            {
                app = new AppCorniciDM();
            }
            else if (tagFamiglia == TagFxFamiglia.Maschere)
            {
                app = new AppMaschereDM();
            }
            else
            {
                return app;
            }
            app.Titolo = graficWithImg.Nomegrafica;
            app.GraficawithImage = graficWithImg;
            app.Nodo = Nodo;
            app.Categoria = Categoria;
            return app;
        }


    }
}
