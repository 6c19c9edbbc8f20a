/*
 * Reads the price-list tree in App.Listino to build the cover, suitcase, box and frame choices for
 * a book format, and to look up their colours, images, masks and delivery times. Tree lookups
 * start either at the root's "AccessoriLibriPro" or "Colori" nodes or at an accessory node passed
 * in, and walk named children with FindChildByName or FindChildByNameReale. The selection methods
 * keep an accessory's "Formati" children whose names contain the book's "Formato" string.
 * GetNodoCopertina is shared by the cover methods and by GetCopertina, and the static isFoil field
 * switches it to the foil branch, so that flag must be set before those calls. The Easy and
 * TwinSet colour lists are fixed in code rather than read from the tree.
 */
using CommonData.NodoElements;
using TorvoLin.ViewModel;
using CalroBex;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TorvoLin.Manager
{
    /// <summary>
    /// Has only static members, so every caller shares its state: the isFoil flag and the
    /// CopertinaSoloBlocco entry. Each tree lookup reads App.Listino, so the price list must be
    /// loaded before any method is called. Methods that walk deep paths cast child nodes to
    /// specific node types, so a tree of a different shape throws an invalid cast rather than
    /// returning null.
    /// </summary>
    public class CopertineManager
    {
        /// <summary>
        /// Fixed "Solo blocco" choice appended by GetCopertineValigePro for plain, non-twinset
        /// covers and always by GetCopertineTwin. It is a single static field read by both methods.
        /// This initializer sets no price and no Iniziali.
        /// </summary>
        public static AccessorioProfessionale CopertinaSoloBlocco = new AccessorioProfessionale() { Nome = "Solo blocco", IDFormato = 2117 };

#region COPERTINE

        /// <summary>
        /// Builds the cover or suitcase choices for a book format under the user's brand and
        /// material filters. Each child of the covers or suitcases node is one accessory. An
        /// accessory passes when its brand and material pass the filters and, for covers, when its
        /// type matches the format's cover type. Each of its "Formati" children whose name contains
        /// the book format then becomes one list item. The out lists gather the distinct brands and
        /// materials of accessories that produced items. descScelta labels suitcase or box, and
        /// TipoCopertina returns the cover type read from the format.
        /// </summary>
        public static List<AccessorioProfessionale> GetCopertineValigePro(CalroBex.NodoValueFormatoInfo formato, string FiltroMarche, string FiltroMateriali,
            TipoAccessorio tipoAccessorio, out List<Filtro> MarcheList, out List<Filtro> MaterialiList, out string descScelta, out string TipoCopertina)
        {
            List<AccessorioProfessionale> list = new List<AccessorioProfessionale>();

            // The filter lists are rebuilt on every call and start with the "Tutte" and "Tutti"
            // entries. The brand and material checks below treat those names as "no filter", so
            // choosing them shows everything.
            MarcheList = new List<Filtro>();
            MaterialiList = new List<Filtro>();
            MarcheList.Add(new Filtro() { Nome = "Tutte", Image = new CommonData.FileDownloadInfo() { NomeFile = "31230.png", TipoFile = CommonData.SyncFileType.TipoImageObject } });
            MaterialiList.Add(new Filtro() { Nome = "Tutti", Image = new CommonData.FileDownloadInfo() { NomeFile = "31230.png", TipoFile = CommonData.SyncFileType.TipoImageObject } });

            descScelta = "";
            string Formato = "";
            // Formato is the text of the format's "Formato" child, or empty when that child is
            // missing. An empty string is contained in every name, so with no "Formato" child
            // every format node of every passing accessory matches.
            Formato = GetFormatoCopertina(formato);
            TipoCopertina = "";
            // The cover type comes from "TipoCopertinaNew" first. "TipoCopertina" is read only
            // when the new node is absent or holds an empty string. If neither exists the type
            // stays empty, and the cover type test then keeps only accessories with no type node
            // or an empty type prefix.
            if (formato.Nodes.FindChildByName("TipoCopertinaNew") != null){
                TipoCopertina = ((NodoValueString)formato.Nodes.FindChildByName("TipoCopertinaNew")).Valore;
            }
            if (TipoCopertina == "" && formato.Nodes.FindChildByName("TipoCopertina") != null){
                TipoCopertina = ((NodoValueString)formato.Nodes.FindChildByName("TipoCopertina")).Valore;
            }
            string FormatoInverso = "";
            // Only suitcases also match the swapped orientation of the format; for covers
            // FormatoInverso stays empty. Example: "20x30" gives "30x20", so a suitcase listed
            // under either orientation is offered.
            if (tipoAccessorio == TipoAccessorio.Valige){ FormatoInverso = GetFormatoInverso(Formato); }

            Nodo nodo = null;
            // With isFoil above zero, GetNodoCopertina returns the foil covers node, so the same
            // loop then scans foil covers.
            if (tipoAccessorio == TipoAccessorio.Copertine){nodo = GetNodoCopertina();}
            else{nodo = GetNodoValigie();}

            // When the accessory node is missing the loop is skipped, but the "Solo blocco" rule
            // and the sorting still run, so a cover result can hold just that entry.
            if (nodo != null)
            {
                Nodo nodoAccessorio = null;
                Nodo nodoAccessorioFilter = null;
                Nodo nodoformati = null;
                NodoValueFormatoInfo n = null;
                NodoValueString NodoMarca = null, NodoMateriale = null;
                if (tipoAccessorio == TipoAccessorio.Valige)
                {
                    // descScelta is only set for suitcases and stays empty for covers. A format
                    // whose own or swapped text contains "twinset" in any case is labelled as a
                    // box instead.
                    descScelta = "VALIGIA";
                    if (Formato.ToLower().Contains("twinset") || FormatoInverso.ToLower().Contains("twinset")) { descScelta = "scatola"; }
                }
                // Each direct child is cast to Nodo and handled as one accessory entry. Across
                // entries, only the result list and the two filter lists carry state.
                for (int i = 0; i < nodo.Nodes.Count; i++)
                {
                    nodoAccessorio = (Nodo)nodo.Nodes[i];
                    nodoAccessorioFilter = nodoAccessorio.Nodes.FindChildByName("Filtri");
                    NodoMarca = null; NodoMateriale = null;
                    if (nodoAccessorioFilter != null)
                    {
                        // NodoMarca and NodoMateriale are declared outside the loop and are cleared
                        // for each entry. An entry without "Filtri" has no brand or material.
                        NodoMarca = (NodoValueString)nodoAccessorioFilter.Nodes.FindChildByName("Marca");
                        NodoMateriale = (NodoValueString)nodoAccessorioFilter.Nodes.FindChildByName("Materiale");
                    }
                    if (NodoMarca != null && NodoMarca.Valore.ToLower() == "peregoprv") { continue; } //Le copertine specifiche in PRV saranno acquistabili solo da noi
                    // The accessory's own type uses the same New-then-old lookup as the format.
                    // Here, though, the fallback happens only when "TipoCopertinaNew" is missing,
                    // not when it is empty.
                    NodoValueString NodoTipoCopertina = (NodoValueString)nodoAccessorio.Nodes.FindChildByName("TipoCopertinaNew");
                    if (NodoTipoCopertina == null) { NodoTipoCopertina = (NodoValueString)nodoAccessorio.Nodes.FindChildByName("TipoCopertina"); }
                    // Brand filter. An entry passes when it has no brand, when the filter is null,
                    // empty, "seleziona marca" or "tutte", or when the brand equals the filter
                    // ignoring case. Example: the filter "Tutte" lowercases to "tutte" and lets
                    // every brand through.
                    if (NodoMarca == null || FiltroMarche == null || FiltroMarche.ToLower() == "seleziona marca" || FiltroMarche.ToLower() == "tutte" || FiltroMarche.ToLower() == "" || NodoMarca.Valore.ToLower() == FiltroMarche.ToLower())
                    {
                        // The material filter works the same way with "seleziona materiale" and
                        // "tutti", plus one extra case. A filter reading "iniziali incise", in any
                        // case and spacing, passes entries that have an "Iniziali" child whatever
                        // their material. Entries with no material node pass every material
                        // filter.
                        if (NodoMateriale == null || FiltroMateriali == null || FiltroMateriali.ToLower() == "seleziona materiale" || FiltroMateriali.ToLower()== "tutti" || FiltroMateriali.ToLower() == "" 
                            || NodoMateriale.Valore.ToLower() == FiltroMateriali.ToLower() || (FiltroMateriali.ToLower().Replace(" ","") == "inizialiincise" && nodoAccessorio.Nodes.FindChildByName("Iniziali") != null))
                        {
                            // The type test applies to covers only. The accessory's type is
                            // lowercased and cut at its first underscore, then compared with the
                            // lowercased format type. Example: "Plane_X" becomes "plane" and
                            // matches a format type "PLANE". An accessory with no type node skips
                            // this test.
                            if (tipoAccessorio == TipoAccessorio.Copertine && NodoTipoCopertina != null)
                            {
                                string tpc = NodoTipoCopertina.Valore.ToLower();
                                if (tpc.IndexOf("_") >= 0) { tpc = tpc.Substring(0, tpc.IndexOf("_")); }
                                if (tpc != TipoCopertina.ToLower()) { continue; }
                            }
                            // res is reset per accessory but recomputed for each format node, so
                            // only its value for the current node decides whether that node is
                            // added.
                            bool res = false;
                            nodoformati = nodoAccessorio.Nodes.FindChildByName("Formati");
                            if (nodoformati != null)
                            {
                                for (int j = 0; j < nodoformati.Nodes.Count; j++)
                                {
                                    // Children that are not NodoValueFormatoInfo are skipped, so
                                    // other data nodes under "Formati" are ignored.
                                    if (nodoformati.Nodes[j] is NodoValueFormatoInfo)
                                    {
                                        n = (NodoValueFormatoInfo)nodoformati.Nodes[j];
                                        if (tipoAccessorio == TipoAccessorio.Valige)
                                        {
                                            if (FormatoInverso != "")
                                            {
                                                // The suitcase match is a case-insensitive substring
                                                // test of the format node's name against either
                                                // orientation. Example: with Formato "20x30" and
                                                // FormatoInverso "30x20", a node named "val_30x20"
                                                // matches through the swapped form.
                                                res = (n.Name.ToLower().IndexOf(Formato.ToLower()) >= 0 || n.Name.ToLower().IndexOf(FormatoInverso.ToLower()) >= 0);
                                            }
                                            else{res = (n.Name.ToLower().IndexOf(Formato.ToLower()) >= 0);}
                                            // Even after a match, a node whose name contains
                                            // "scatola" is rejected unless it also contains
                                            // "twin", so suitcase results include box formats only
                                            // in their twin variants.
                                            if (n.Name.ToLower().IndexOf("scatola") >= 0 && !n.Name.ToLower().Contains("twin")) { res = false; }
                                        }
                                        else
                                        {
                                            // Covers match only the format as given, with no
                                            // swapped orientation.
                                            res = n.Name.ToLower().IndexOf(Formato.ToLower()) >= 0;
                                        }

                                        if (res)
                                        {
                                            // Iniziali starts as not offered and is filled only
                                            // from an "Iniziali" child. Its price prefers "Prezzo"
                                            // and falls back to "PrezzoPieno". IDFormato and the
                                            // price keep their defaults when their nodes are
                                            // missing, but Exist becomes true as soon as the child
                                            // exists.
                                            Iniziali oIniziali = new Iniziali() { Exist = false };
                                            if (nodoAccessorio.Nodes.FindChildByName("Iniziali") != null)
                                            {
                                                Nodo NodoIniziali = nodoAccessorio.Nodes.FindChildByName("Iniziali");
                                                if (NodoIniziali.Nodes.FindChildByName("IDFormato") != null) { oIniziali.IDFormato = ((NodoValueInt)NodoIniziali.Nodes.FindChildByName("IDFormato")).Valore; }
                                                if (NodoIniziali.Nodes.FindChildByName("Prezzo") != null) { oIniziali.Prezzo = ((NodoValueFloat)NodoIniziali.Nodes.FindChildByName("Prezzo")).Valore; }
                                                else if (NodoIniziali.Nodes.FindChildByName("PrezzoPieno") != null) { oIniziali.Prezzo = ((NodoValueFloat)NodoIniziali.Nodes.FindChildByName("PrezzoPieno")).Valore; }
                                                oIniziali.Exist = true;
                                            }
                                            // Each matching format node gives one item, so an
                                            // accessory with several matching formats adds several
                                            // items. Name, ID and price come from the format node,
                                            // and IsFoil takes the current value of the static
                                            // isFoil flag.
                                            list.Add(new AccessorioProfessionale() { Nome = n.NomeFormato, IDFormato = n.Formato, Prezzo = n.Prezzo, Iniziali = oIniziali , IsFoil = isFoil });
                                            // Brands and materials are added only from entries
                                            // that produced an item, with duplicates removed by
                                            // exact, case-sensitive name. GetFiltroMarca and
                                            // GetFiltroMateriale attach an image when the price
                                            // list has one.
                                            if (NodoMarca != null)
                                            {
                                                if (!MarcheList.Any(x => x.Nome == NodoMarca.Valore))
                                                {
                                                    MarcheList.Add(GetFiltroMarca(NodoMarca.Valore));
                                                }
                                            }
                                            if (NodoMateriale != null)
                                            {
                                                if (!MaterialiList.Any(x => x.Nome == NodoMateriale.Valore))
                                                {
                                                    MaterialiList.Add(GetFiltroMateriale(NodoMateriale.Valore));
                                                }
                                            }
                                        }
                                    }
                                }
                            }//if NodoFormati <> null
                        }//Filtri materiale   and Iniziali incise if                     
                    }//filtri marca and Materiale if
                }
            }//Nodo copertina not null
            // FiltroMateriali is set to empty here so the lowercase call below cannot fail on
            // null. The earlier checks already treated null as no filter.
            if (FiltroMateriali == null) { FiltroMateriali = ""; }
            // "Solo blocco" is offered only among covers, and only when the format is not a
            // twinset, the cover type is "plane" in any case, and the user is not filtering by
            // engraved initials. It is appended after filtering, so brand and material filters
            // never remove it.
            if (tipoAccessorio == TipoAccessorio.Copertine && !Formato.ToLower().Contains("twinset") && TipoCopertina.ToLower() == "plane" && FiltroMateriali.ToLower().Replace(" ", "") != "inizialiincise") { list.Add(CopertinaSoloBlocco); }
            // App.IsBrivobex switches between plain name order and the initials-then-price order below.
            if (App.IsBrivobex)
            {
                // Sorts by name, ascending. OrderBy is stable, so equal names keep their original
                // order.
                list = list.OrderBy(x => x.Nome).ToList();
            }
            else
            {
                // Outside BRIVOBEX, items that offer engraved initials come first, each group ordered
                // by price. The "Solo blocco" entry has no Iniziali object set here, so this step
                // depends on how that class defaults Iniziali.
                var orderedfull = list.Where(x => x.Iniziali.Exist).OrderBy(x => x.Prezzo).ToList();
                // Each group is sorted on its own with a stable sort, so items with equal prices
                // keep the order in which the tree listed them.
                orderedfull.AddRange(list.Where(x => !x.Iniziali.Exist).OrderBy(x => x.Prezzo).ToList());
                list = orderedfull;
            }
            return list;
        }

        /// <summary>
        /// Lists frame choices whose format node names contain the book format. Unlike the cover
        /// method, the match is case-sensitive and tries no swapped orientation. An empty Formato
        /// matches every format node.
        /// </summary>
        public static List<AccessorioProfessionale> GetCorniciPro(CalroBex.NodoValueFormatoInfo formato, string FiltroMarche, string FiltroMateriali, TipoAccessorio tipoAccessorio)
        {
            List<AccessorioProfessionale> list = new List<AccessorioProfessionale>();

            // This overload takes no parameters and returns the "Cornici" node. It returns null
            // when "AccessoriLibriPro" is missing, and then the result is an empty list.
            Nodo nodoClient = GetCorniciPro();
            string Formato = "";
            Formato = GetFormatoCopertina(formato);

            if (nodoClient != null)
            {
                Nodo nodoAccessorio = null;
                NodoValueFormatoInfo n = null;

                for (int i = 0; i < nodoClient.Nodes.Count; i++)
                {
                    nodoAccessorio = (Nodo)nodoClient.Nodes[i];
                    Nodo nodoformati = nodoAccessorio.Nodes.FindChildByName("Formati");

                    if (nodoformati != null)
                    {
                        for (int j = 0; j < nodoformati.Nodes.Count; j++)
                        {
                            if (nodoformati.Nodes[j] is NodoValueFormatoInfo)
                            {
                                n = (NodoValueFormatoInfo)nodoformati.Nodes[j];
                                // Case-sensitive substring test against the format text, so
                                // "20X30" does not match "20x30".
                                if (n.Name.IndexOf(Formato) >= 0)
                                {
                                    list.Add(new AccessorioProfessionale() { Nome = n.NomeFormato, IDFormato = n.Formato, Prezzo = n.Prezzo });
                                }
                            }
                        }
                    }
                }
            }
            // The result is ordered by name; ties keep tree order.
            list = list.OrderBy(x => x.Nome).ToList();
            return list;
        }

        /// <summary>
        /// Turns each frame from GetCorniciPro into one entry per colour of its accessory, with
        /// colour ID and image added. formatiok, when given, is a whitelist compared against the
        /// colour ID, not the format ID; null keeps every colour. The final list is sorted by the
        /// frame's full name.
        /// </summary>
        public static List<AccessorioProfessionaleCompleto> GetCorniciProComplete(CalroBex.NodoValueFormatoInfo formato, string FiltroMarche, string FiltroMateriali,
                TipoAccessorio tipoAccessorio, List<int> formatiok = null)
        {
            List<AccessorioProfessionale> listCornici;
            List<AccessorioProfessionaleCompleto> newlist = new List<AccessorioProfessionaleCompleto>();
            listCornici = GetCorniciPro(formato, FiltroMarche, FiltroMateriali, tipoAccessorio);
            AccessorioProfessionaleCompleto newAccessorio;
            Nodo nodoAccessorioTmp = null;
            foreach (AccessorioProfessionale cornice in listCornici)
            {
                // GetCopertina finds the format node by ID. Its parent is the "Formati" node, and
                // the grandparent is the accessory whose "Colori" children list the colours. This
                // step needs GetCopertina to return a node, and that in turn needs the covers node
                // to exist.
                nodoAccessorioTmp = (Nodo)GetCopertina(cornice.IDFormato).Parent.Parent;
                // GetColoriAccessorio returns an empty list when the accessory has no "Colori"
                // node, so such a frame adds nothing to the result.
                foreach (string colore in GetColoriAccessorio(nodoAccessorioTmp))
                {
                    newAccessorio = new AccessorioProfessionaleCompleto();
                    newAccessorio.Nome = cornice.NomeCompleto;
                    newAccessorio.IDFormato = cornice.IDFormato;
                    newAccessorio.Prezzo = cornice.Prezzo;
                    newAccessorio.DesColore = colore;
                    // Colour names are resolved in the cover colour table. GetColoreCopertina
                    // throws when a non-empty name is not found, so a colour missing from
                    // Colori/Copertine aborts the whole call.
                    newAccessorio.IDColore = GetColoreCopertina(colore);
                    if (formatiok == null || formatiok.Contains(newAccessorio.IDColore))
                    {
                        // The image is looked up by colour ID first, then by the colour
                        // description with spaces removed. When both fail the entry is still
                        // added, only without an image.
                        ImmagineEasyRet imgAccessorio = GetImmagineCopertina(newAccessorio.IDColore, nodoAccessorioTmp);
                        if (imgAccessorio == null) { imgAccessorio = GetImmagineColore(newAccessorio.DesColore, nodoAccessorioTmp); }

                        if (imgAccessorio != null) { newAccessorio.Image = imgAccessorio.Image; }
                        newlist.Add(newAccessorio);
                    }
                }
            }
            newlist = newlist.OrderBy(x => x.Nome).ToList();
            return newlist;
        }

        /// <summary>
        /// Lists covers for twin sets. It keeps covers of the format's cover type, or with no type
        /// node, whose format node name contains the book format, and always adds "Solo blocco".
        /// Items carry name and ID only, no price.
        /// </summary>
        public static List<AccessorioProfessionale> GetCopertineTwin(CalroBex.NodoValueFormatoInfo formato)
        {
            List<AccessorioProfessionale> list = new List<AccessorioProfessionale>();
            string Formato = "";
            string TipoCopertina = "";
            Formato = GetFormatoCopertina(formato);
            // Same New-then-old fallback for the format's cover type as in GetCopertineValigePro.
            if (formato.Nodes.FindChildByName("TipoCopertinaNew") != null){
                TipoCopertina = ((NodoValueString)formato.Nodes.FindChildByName("TipoCopertinaNew")).Valore;
            }
            if (TipoCopertina == "" && formato.Nodes.FindChildByName("TipoCopertina") != null){
                TipoCopertina = ((NodoValueString)formato.Nodes.FindChildByName("TipoCopertina")).Valore;
            }
            Nodo nodo = null;
            // GetNodoCopertina follows the isFoil flag and merges in covers from "TipoGrafia", so
            // this list includes both.
            nodo = GetNodoCopertina(); //Nodo copertine
            if (nodo != null)
            {
                Nodo nodoAccessorio = null;
                Nodo nodoformati = null;
                NodoValueFormatoInfo n = null;
                NodoValueString NodoTipoCopertina = null;
                for (int i = 0; i < nodo.Nodes.Count; i++)
                {
                    nodoAccessorio = (Nodo)nodo.Nodes[i];
                    NodoTipoCopertina = (NodoValueString)nodoAccessorio.Nodes.FindChildByName("TipoCopertinaNew");
                    if (NodoTipoCopertina == null) { NodoTipoCopertina = (NodoValueString)nodoAccessorio.Nodes.FindChildByName("TipoCopertina"); }
                    // An accessory with no type node is kept whatever the format's type. Otherwise
                    // the type is lowercased, cut at the first underscore and compared with the
                    // lowercased format type.
                    if (NodoTipoCopertina != null)
                    {
                        string tpc = NodoTipoCopertina.Valore.ToLower();
                        if (tpc.IndexOf("_") >= 0) { tpc = tpc.Substring(0, tpc.IndexOf("_")); }
                        if (tpc != TipoCopertina.ToLower()) { continue; }
                    }
                    nodoformati = nodoAccessorio.Nodes.FindChildByName("Formati");
                    if (nodoformati != null)
                    {
                        for (int j = 0; j < nodoformati.Nodes.Count; j++)
                        {
                            if (nodoformati.Nodes[j] is NodoValueFormatoInfo)
                            {
                                n = (NodoValueFormatoInfo)nodoformati.Nodes[j];
                                // This format test is case-sensitive, unlike the lowercased test
                                // in GetCopertineValigePro. A node named "X_20X30" does not match
                                // Formato "20x30".
                                if (n.Name.IndexOf(Formato) >= 0)
                                {
                                    list.Add(new AccessorioProfessionale() { Nome = n.NomeFormato, IDFormato = n.Formato });
                                }
                            }
                        }
                    }
                }
            }//Nodo copertina not null
            // Added in every case, then sorted with the rest by name, so its position depends on
            // its name.
            list.Add(CopertinaSoloBlocco);
            list = list.OrderBy(x => x.Nome).ToList();
            return list;
        }

        /// <summary>
        /// Same selection as GetCopertineTwin, but always over the "CopertineFoil" node whatever
        /// isFoil holds. Items include the price, and no "Solo blocco" entry is added.
        /// </summary>
        public static List<AccessorioProfessionale> GetCopertineFoil(CalroBex.NodoValueFormatoInfo formato)
        {
            List<AccessorioProfessionale> list = new List<AccessorioProfessionale>();
            string Formato = "";
            string TipoCopertina = "";
            Formato = GetFormatoCopertina(formato);
            if (formato.Nodes.FindChildByName("TipoCopertinaNew") != null)
            {
                TipoCopertina = ((NodoValueString)formato.Nodes.FindChildByName("TipoCopertinaNew")).Valore;
            }
            if (TipoCopertina == "" && formato.Nodes.FindChildByName("TipoCopertina") != null)
            {
                TipoCopertina = ((NodoValueString)formato.Nodes.FindChildByName("TipoCopertina")).Valore;
            }
            Nodo nodo = null;
            // Read directly rather than through GetNodoCopertina, so covers merged from
            // "TipoGrafia" are not included.
            nodo = GetNodoCopertinaFoil(); //Nodo copertine
            if (nodo != null)
            {
                Nodo nodoAccessorio = null;
                Nodo nodoformati = null;
                NodoValueFormatoInfo n = null;
                NodoValueString NodoTipoCopertina = null;
                for (int i = 0; i < nodo.Nodes.Count; i++)
                {
                    nodoAccessorio = (Nodo)nodo.Nodes[i];
                    NodoTipoCopertina = (NodoValueString)nodoAccessorio.Nodes.FindChildByName("TipoCopertinaNew");
                    if (NodoTipoCopertina == null) { NodoTipoCopertina = (NodoValueString)nodoAccessorio.Nodes.FindChildByName("TipoCopertina"); }
                    if (NodoTipoCopertina != null)
                    {
                        string tpc = NodoTipoCopertina.Valore.ToLower();
                        if (tpc.IndexOf("_") >= 0) { tpc = tpc.Substring(0, tpc.IndexOf("_")); }
                        if (tpc != TipoCopertina.ToLower()) { continue; }
                    }
                    nodoformati = nodoAccessorio.Nodes.FindChildByName("Formati");
                    if (nodoformati != null)
                    {
                        for (int j = 0; j < nodoformati.Nodes.Count; j++)
                        {
                            if (nodoformati.Nodes[j] is NodoValueFormatoInfo)
                            {
                                n = (NodoValueFormatoInfo)nodoformati.Nodes[j];
                                if (n.Name.IndexOf(Formato) >= 0)
                                {
                                    list.Add(new AccessorioProfessionale() { Nome = n.NomeFormato, IDFormato = n.Formato, Prezzo = n.Prezzo });
                                }
                            }
                        }
                    }
                }
            }//Nodo copertina not null
            list = list.OrderBy(x => x.Nome).ToList();
            return list;
        }

#endregion COPERTINE

        /// <summary>
        /// Returns the string value of the format's "Formato" child, or an empty string when there
        /// is none. Callers use it as a substring key, and an empty key matches every name. The
        /// child is cast to NodoValueString, so a node of another type throws.
        /// </summary>
        public static string GetFormatoCopertina(CalroBex.NodoValueFormatoInfo formato)
        {
            string Formato = "";
            if (formato.Nodes.FindChildByName("Formato") != null) { Formato = ((NodoValueString)formato.Nodes.FindChildByName("Formato")).Valore; }
            return Formato;
        }

        /// <summary>
        /// Swaps the two sides around the first lowercase "x", keeping an "Inc" suffix at the end.
        /// Example: "20x30Inc" splits into "20" and "30Inc"; the suffix moves to the first part,
        /// giving "30x20Inc". Plain "30x20" gives "20x30".
        /// </summary>
        public static string GetFormatoInverso(string Formato)
        {
            int indx1 = Formato.IndexOf("x");
            // An "x" at index 0, or no "x" at all, gives an empty string, which callers read as
            // "no swapped form".
            if (indx1 > 0)
            {
                string dimensione1 = Formato.Substring(0, indx1);
                string dimensione2 = Formato.Substring(indx1 + 1, Formato.Length - indx1 - 1);
                // Only a suffix on the second side is moved. Replace removes every "Inc" in that
                // part, not only the trailing one.
                if (dimensione2.EndsWith("Inc"))
                {
                    dimensione2 = dimensione2.Replace("Inc", "");
                    dimensione1 += "Inc";
                }

                return dimensione2 + "x" + dimensione1;
            }
            else { return ""; }
        }

        /// <summary>
        /// Builds one label per child of the accessory's "Colori" node: its NomeReale, then "con
        /// dedica" and the lowercased "LayOut/Colore" value when that node exists. Example:
        /// NomeReale "Rosso" with layout colour "Oro" gives "Rosso con dedica oro". Without a
        /// layout the trailing space is trimmed. A null node or a missing "Colori" gives an empty
        /// list.
        /// </summary>
        public static List<string> GetColoriAccessorio(CalroBex.Nodo NodoCopertina)
        {
            List<string> list = new List<string>();
            if (NodoCopertina == null) { return list; }
            Nodo Colori = NodoCopertina.Nodes.FindChildByName("Colori");
            if (Colori == null) { return list; }
            string layout;
            // The foreach casts each child to Nodo, so every child of "Colori" must be a Nodo.
            foreach (Nodo colore in Colori.Nodes)
            {
                layout = "";
                Nodo NodoLayout = colore.Nodes.FindChildByName("LayOut");
                if (NodoLayout != null)
                {
                    NodoLayout = NodoLayout.Nodes.FindChildByName("Colore");
                }
                if (NodoLayout != null) { layout = "con dedica " + ((NodoValueString)NodoLayout).Valore.ToLower(); }
                list.Add((colore.NomeReale + " " + layout).Trim());
            }
            return list;
        }

        #region methods

        /// <summary>
        /// Returns "Materiale: " plus the value of "Filtri/Materiale", or an empty string when
        /// either node is missing. NodoCopertina must not be null.
        /// </summary>
        public static string GetMateriale(CalroBex.Nodo NodoCopertina)
        {
            Nodo NodoFilti;
            NodoValueString NodoMateriale = null;
            NodoFilti = NodoCopertina.Nodes.FindChildByName("Filtri");
            if (NodoFilti != null)
            {
                NodoMateriale = (NodoValueString)NodoFilti.Nodes.FindChildByName("Materiale");
                NodoValueString NodoMarca = (NodoValueString)NodoFilti.Nodes.FindChildByName("Marca");
            }
            if (NodoMateriale != null) { return "Materiale: " + NodoMateriale.Valore; } else { return ""; }
        }

        /// <summary>
        /// Returns a sentence with the approximate delivery days, or an empty string. The value
        /// comes from the accessory's own "GiorniEvasione". The brand table is consulted only when
        /// that node is missing and the accessory has a brand.
        /// </summary>
        public static string GetGiorniEvasione(CalroBex.Nodo NodoCopertina)
        {
            NodoValueInt NodoGG = null;
            Nodo NodoFilti;
            NodoValueString NodoMateriale = null;
            NodoValueString NodoMarca = null;
            NodoFilti = NodoCopertina.Nodes.FindChildByName("Filtri");
            if (NodoFilti != null)
            {
                NodoMateriale = (NodoValueString)NodoFilti.Nodes.FindChildByName("Materiale");
                NodoMarca = (NodoValueString)NodoFilti.Nodes.FindChildByName("Marca");
            }

            //prendo il tempo di evasione dalla copertina
            NodoGG = (NodoValueInt)NodoCopertina.Nodes.FindChildByName("GiorniEvasione");
            // The brand lookup in AccessoriLibriPro/TempiEvasione tries the brand name as written,
            // then with spaces removed. Example: brand "Alfa Beta" tries a child named "Alfa
            // Beta", then "AlfaBeta".
            if (NodoMarca != null && NodoGG == null) //prendo il tempo di evasione in base alla marca
            {
                Nodo nodoProfessionali = App.Listino.Root.Nodes.FindChildByName("AccessoriLibriPro");
                if (nodoProfessionali != null)
                {
                    Nodo nodoMarche = nodoProfessionali.Nodes.FindChildByName("TempiEvasione");
                    if (nodoMarche != null)
                    {
                        NodoGG = (NodoValueInt)nodoMarche.Nodes.FindChildByName(NodoMarca.Valore);
                        if (NodoGG == null) { NodoGG = (NodoValueInt)nodoMarche.Nodes.FindChildByName(NodoMarca.Valore.Replace(" ", "")); }
                    }
                }
            }
            string Gg = "";
            if (NodoGG != null)
            {
                // Zero or negative days give an empty string, the same as a missing value.
                if (NodoGG.Valore > 0)
                {
                    Gg = "Il tempo di evasione di questo prodotto è di circa " + NodoGG.Valore.ToString() + " giorni";
                }else { Gg = ""; }
            }
            else { Gg = ""; }
            return Gg;
        }

        /// <summary>
        /// Turns a cover colour name into its numeric ID by matching NomeReale under
        /// Colori/Copertine. Null or empty input returns 0. A missing table or an unknown name
        /// throws, so a name the price list does not define raises an exception rather than
        /// returning 0.
        /// </summary>
        public static int GetColoreCopertina(string ColoreCopertina)
        {
            if (string.IsNullOrEmpty(ColoreCopertina))
            {
                return 0;
            }
            TreeNode nColori = App.Listino.Root.Nodes.FindChildByName("Colori");
            if (nColori == null) { throw new Exception("Errore configurazione Colori non esistente"); }
            TreeNode nColoriCop = nColori.Nodes.FindChildByName("Copertine");
            if (nColoriCop == null) { throw new Exception("Errore configurazione ColoriCop non esistente"); }
            // FindChildByNameReale matches on NomeReale, while the colour-node lookups elsewhere
            // in this class match on Name.
            NodoValueInt NodoIDColore = (NodoValueInt)nColoriCop.Nodes.FindChildByNameReale(ColoreCopertina);
            if (NodoIDColore == null) { throw new Exception("Errore configurazione ColoreID " + ColoreCopertina + " non esistente"); }
            return NodoIDColore.Valore;
        }

        /// <summary>
        /// Returns the "LayOut" node of the named colour of an accessory. It returns null when the
        /// name is empty, the node is null, or the colour or its layout is missing. Spaces are
        /// removed from the name before matching the child's Name, so "Blu Notte" is looked up as
        /// "BluNotte".
        /// </summary>
        public static Nodo GetNodoSetFoil(string ColoreSelezionato, Nodo NodoCopertina)
        {
            if (string.IsNullOrEmpty(ColoreSelezionato))
            {
                return null;
            }
            if (NodoCopertina == null) { return null; }
            Nodo NodoColori = NodoCopertina.Nodes.FindChildByName("Colori");
            if (NodoColori != null)
            {
                string colore = ColoreSelezionato;
                if (colore.Contains(' '))
                {
                    colore = colore.Replace(" ", "");
                }
                Nodo NodoColore = NodoColori.Nodes.FindChildByName(colore);
                if (NodoColore == null) { return null; }
                return NodoColore.Nodes.FindChildByName("LayOut");
            }
            return null;
        }

        /// <summary>
        /// Suitcase version of the colour name lookup, using Colori/Valigie. Missing tables throw
        /// as for covers, but an unknown colour name returns 0 instead of throwing.
        /// </summary>
        public static int GetColoreValigia(string ColoreValigia)
        {
            if (string.IsNullOrEmpty(ColoreValigia))
            {
                return 0;
            }
            TreeNode nColori = App.Listino.Root.Nodes.FindChildByName("Colori");
            if (nColori == null) { throw new Exception("Errore configurazione Colori non esistente"); }
            TreeNode nColoriVal = nColori.Nodes.FindChildByName("Valigie");
            if (nColoriVal == null) { throw new Exception("Errore configurazione ColoriVal non esistente"); }
            NodoValueInt NodoIDColore = (NodoValueInt)nColoriVal.Nodes.FindChildByNameReale(ColoreValigia);
            if (NodoIDColore == null) { return 0; }
            return NodoIDColore.Valore;
        }

        /// <summary>
        /// Reverse lookup. Scans Colori/Copertine for the first child whose integer value equals
        /// IDColore and returns its NomeReale, or an empty string when none does. The foreach casts
        /// every child to NodoValueInt.
        /// </summary>
        public static string GetColoreCopertina(int IDColore)
        {
            TreeNode nColori = App.Listino.Root.Nodes.FindChildByName("Colori");
            if (nColori == null) { throw new Exception("Errore configurazione Colori non esistente"); }
            Nodo nColoriCop = nColori.Nodes.FindChildByName("Copertine");
            if (nColoriCop == null) { throw new Exception("Errore configurazione ColoriCop non esistente"); }
            foreach (NodoValueInt colore in nColoriCop.Nodes)
            {
                if (colore.Valore == IDColore) { return colore.NomeReale; }
            }
            return "";
        }

        /// <summary>
        /// Same reverse lookup over Colori/Valigie; no match gives an empty string.
        /// </summary>
        public static string GetColoreValigia(int IDColore)
        {
            TreeNode nColori = App.Listino.Root.Nodes.FindChildByName("Colori");
            if (nColori == null) { throw new Exception("Errore configurazione Colori non esistente"); }
            Nodo nColoriVal = nColori.Nodes.FindChildByName("Valigie");
            if (nColoriVal == null) { throw new Exception("Errore configurazione ColoriCop non esistente"); }
            foreach (NodoValueInt colore in nColoriVal.Nodes)
            {
                if (colore.Valore == IDColore) { return colore.NomeReale; }
            }
            return "";
        }

        /// <summary>
        /// Always returns a filter named after the brand. An image is attached only when
        /// AccessoriLibriPro/Marche has a child whose NomeReale equals the brand and that child has
        /// an "Immagine" node. Any missing step leaves Image unset instead of failing.
        /// </summary>
        public static Filtro GetFiltroMarca(string marca)
        {
            Filtro filtro = new Filtro();
            filtro.Nome = marca;
            Nodo nProfessionali = App.Listino.Root.Nodes.FindChildByName("AccessoriLibriPro");
            if (nProfessionali == null) { return filtro; }
            Nodo nMarche = nProfessionali.Nodes.FindChildByName("Marche");
            if (nMarche == null) { return filtro; }
            Nodo nMarca = nMarche.Nodes.FindChildByNameReale(marca);
            if (nMarca == null) { return filtro; }
            Nodo nMarcaImg = nMarca.Nodes.FindChildByName("Immagine");
            if (nMarcaImg == null) { return filtro; }
            CommonData.FileDownloadInfo imgMarca = new CommonData.FileDownloadInfo();
            // The image node is cast to NodoValueSinkable for its file name and type, and the type
            // value is cast to SyncFileType.
            imgMarca.NomeFile = ((NodoValueSinkable)nMarcaImg).FileName;
            imgMarca.TipoFile = (CommonData.SyncFileType)((NodoValueSinkable)nMarcaImg).FileType;
            filtro.Image = imgMarca;
            return filtro;
        }

        /// <summary>
        /// Same as GetFiltroMarca, but looks under AccessoriLibriPro/Materiali.
        /// </summary>
        public static Filtro GetFiltroMateriale(string materiale)
        {
            Filtro filtro = new Filtro();
            filtro.Nome = materiale;
            Nodo nProfessionali = App.Listino.Root.Nodes.FindChildByName("AccessoriLibriPro");
            if (nProfessionali == null) { return filtro; }
            Nodo nMateriali = nProfessionali.Nodes.FindChildByName("Materiali");
            if (nMateriali == null) { return filtro; }
            Nodo nMateriale = nMateriali.Nodes.FindChildByNameReale(materiale);
            if (nMateriale == null) { return filtro; }
            Nodo nMaterialeImg = nMateriale.Nodes.FindChildByName("Immagine");
            if (nMaterialeImg == null) { return filtro; }
            CommonData.FileDownloadInfo imgMateriale = new CommonData.FileDownloadInfo();
            imgMateriale.NomeFile = ((NodoValueSinkable)nMaterialeImg).FileName;
            imgMateriale.TipoFile = (CommonData.SyncFileType)((NodoValueSinkable)nMaterialeImg).FileType;
            filtro.Image = imgMateriale;
            return filtro;
        }

        /// <summary>
        /// Returns the node whose children are the cover accessories; with isFoil above zero it
        /// returns the foil covers instead. Otherwise it takes AccessoriLibriPro/Copertine and
        /// appends each child of TipoGrafia/AccessoriLibriPro/Copertine not already present. This
        /// changes the loaded price-list tree itself.
        /// </summary>
        public static Nodo GetNodoCopertina()
        {
            if (isFoil > 0) { return GetNodoCopertinaFoil(); }
            Nodo nProfessionali = App.Listino.Root.Nodes.FindChildByName("AccessoriLibriPro");
            if (nProfessionali == null) { return null; }
            nProfessionali = nProfessionali.Nodes.FindChildByName("Copertine");
            
            Nodo nGrafie = App.Listino.Root.Nodes.FindChildByName("TipoGrafia");
            if (nGrafie != null) { 
                nGrafie = nGrafie.Nodes.FindChildByName("AccessoriLibriPro");
                if (nGrafie != null) { nGrafie = nGrafie.Nodes.FindChildByName("Copertine"); }
                // Appended nodes stay in the tree after the first call, and the Contains check
                // stops later calls from adding them again. Nothing is merged when the main covers
                // node is missing, and null is returned.
                if (nGrafie != null && nProfessionali != null) {  //accodo le copertine
                    foreach (Nodo copertina in nGrafie.Nodes) {
                        if (!nProfessionali.Nodes.Contains(copertina)) { nProfessionali.Nodes.Add(copertina); }
                    }
                    
                }
            }
            return nProfessionali;
        }

        /// <summary>
        /// Returns AccessoriLibriPro/CopertineFoil, or null when either level is missing.
        /// </summary>
        public static Nodo GetNodoCopertinaFoil()
        {
            Nodo nProfessionali = App.Listino.Root.Nodes.FindChildByName("AccessoriLibriPro");
            if (nProfessionali == null) { return null; }
            nProfessionali = nProfessionali.Nodes.FindChildByName("CopertineFoil");
            return nProfessionali;
        }

        /// <summary>
        /// Returns AccessoriLibriPro/Valigie, or null when either level is missing.
        /// </summary>
        public static Nodo GetNodoValigie()
        {
            Nodo nProfessionali = App.Listino.Root.Nodes.FindChildByName("AccessoriLibriPro");
            if (nProfessionali == null) { return null; }
            nProfessionali = nProfessionali.Nodes.FindChildByName("Valigie");
            return nProfessionali;
        }

        /// <summary>
        /// Returns AccessoriLibriPro/Cornici, or null; the list-building GetCorniciPro overload
        /// calls it.
        /// </summary>
        public static Nodo GetCorniciPro()
        {
            Nodo nProfessionali = App.Listino.Root.Nodes.FindChildByName("AccessoriLibriPro");
            if (nProfessionali == null) { return null; }
            nProfessionali = nProfessionali.Nodes.FindChildByName("Cornici");
            return nProfessionali;
        }

        /// <summary>
        /// Builds a new list on every call, so callers can change it without affecting later calls.
        /// Each entry holds a relative image path, a display name and a colour ID.
        /// </summary>
        public static List<EasyCopertina> GetListaColoriEasy2()
        {
            List<EasyCopertina> lista = new List<EasyCopertina>(){
                 new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Blue_3151.jpg", Descrizione = "Blue", IDColore = 3151}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Nero_2623.jpg", Descrizione = "Nero", IDColore = 2592}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Rosa_3106.jpg", Descrizione = "Rosa", IDColore = 3106}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Verde_2639.jpg", Descrizione = "Verde", IDColore = 2639}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/FULL_Celeste.jpg", Descrizione = "Celeste", IDColore = 4350}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/FULL_Glicine.jpg", Descrizione = "Glicine", IDColore = 2641}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/punch_variante.png", Descrizione = "Punch", IDColore = 9099}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/lagoon_variante.png", Descrizione = "Lagoon", IDColore = 9095}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/mars_variante.png", Descrizione = "Mars", IDColore = 9097}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/vista_variante.png", Descrizione = "Vista", IDColore = 9101}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/finegoold_variante.png", Descrizione = "Fine Gold", IDColore = 9093}
            };
            return lista;
        }

        /// <summary>
        /// Another fixed colour list, built fresh on each call. Its last five entries are the same
        /// as the last five of GetListaColoriEasy2.
        /// </summary>
        public static List<EasyCopertina> GetListaColoriEasy1()
        {
            List<EasyCopertina> lista = new List<EasyCopertina>(){
                new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Bianco_6014.jpg", Descrizione = "Ice white", IDColore = 8342}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Blue_3151.jpg", Descrizione = "Shiny blue", IDColore = 8344}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Bronzo_5439.jpg", Descrizione = "Fusion bronze", IDColore = 8346}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Nero_2623.jpg", Descrizione = "Coal mine", IDColore = 8350}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Perla_8286.jpg", Descrizione = "Oyster shell", IDColore = 8352}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Platino_6012.jpg", Descrizione = "Platinum", IDColore = 8354}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Rosa_3106.jpg", Descrizione = "Misty rose", IDColore = 8358}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Rosso_2295.jpg", Descrizione = "Red fever", IDColore = 8360}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Verde_2639.jpg", Descrizione = "Bitter green", IDColore = 8362}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/punch_variante.png", Descrizione = "Punch", IDColore = 9099}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/lagoon_variante.png", Descrizione = "Lagoon", IDColore = 9095}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/mars_variante.png", Descrizione = "Mars", IDColore = 9097}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/vista_variante.png", Descrizione = "Vista", IDColore = 9101}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/finegoold_variante.png", Descrizione = "Fine Gold", IDColore = 9093}
            };
            return lista;
        }

        /// <summary>
        /// Fixed list, built fresh on each call. From "Ice white" onward it repeats every entry of
        /// GetListaColoriEasy1 in the same order, after the pattern entries listed first.
        /// </summary>
        public static List<EasyCopertina> GetListaColoriEasy3()
        {
            List<EasyCopertina> lista = new List<EasyCopertina>(){
                new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_cuorirossi_14703.png", Descrizione = "Cuori Rossi ", IDColore = 14703}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_animalettiavorio_14704.png", Descrizione = "Animaletti avorio", IDColore = 14704}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_animalettiverde_14705.png", Descrizione = "Animaletti verde", IDColore = 14705}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_redlaurea_14706.png", Descrizione = "Laurea rossa", IDColore = 14706}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_waves_14158.png", Descrizione = "Waves", IDColore = 14158}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_stars_14157.png", Descrizione = "Stars", IDColore = 14157}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_splash_14156.png", Descrizione = "Splash", IDColore = 14156}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_powder_14155.png", Descrizione = "Powder", IDColore = 14155}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_nature_14154.png", Descrizione = "Nature", IDColore = 14154}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_hearts_14153.png", Descrizione = "Hearts", IDColore = 14153}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_grunge_14152.png", Descrizione = "Grunge", IDColore = 14152}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_butterflies_14151.png", Descrizione = "Butterflies", IDColore = 14151}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_jeans_13685.png", Descrizione = "Jeans", IDColore = 13685}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_loveredmagic_13640.png", Descrizione = "Love red", IDColore = 13640}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/color_babybluemagic_13641.png", Descrizione = "Baby blue", IDColore = 13641}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/color_weddingwhite_13642.png", Descrizione = "White Gold", IDColore = 13642}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_nuvole_13639.png", Descrizione = "Nuvole", IDColore = 13639}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_father_12096.png", Descrizione = "Father", IDColore = 12096}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_redchristmas_14595.png", Descrizione = "Red Christmas", IDColore = 14595}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_redstars_14566.png", Descrizione = "Red Stars", IDColore = 14566}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_pois_11657.png", Descrizione = "Pois", IDColore = 11657}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_painter_11658.png", Descrizione = "Painter", IDColore = 11658}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_bollicine_11659.png", Descrizione = "Bollicine", IDColore = 11659}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_lovewhite_11591.png", Descrizione = "Love white", IDColore = 11591}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_babypink_11593.png", Descrizione = "Baby pink", IDColore = 11593}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/color_weddingfantasy_11595.png", Descrizione = "Wedding fantasy", IDColore = 11595}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Bianco_6014.jpg", Descrizione = "Ice white", IDColore = 8342}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Blue_3151.jpg", Descrizione = "Shiny blue", IDColore = 8344}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Bronzo_5439.jpg", Descrizione = "Fusion bronze", IDColore = 8346}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Nero_2623.jpg", Descrizione = "Coal mine", IDColore = 8350}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Perla_8286.jpg", Descrizione = "Oyster shell", IDColore = 8352}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Platino_6012.jpg", Descrizione = "Platinum", IDColore = 8354}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Rosa_3106.jpg", Descrizione = "Misty rose", IDColore = 8358}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Rosso_2295.jpg", Descrizione = "Red fever", IDColore = 8360}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Verde_2639.jpg", Descrizione = "Bitter green", IDColore = 8362}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/punch_variante.png", Descrizione = "Punch", IDColore = 9099}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/lagoon_variante.png", Descrizione = "Lagoon", IDColore = 9095}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/mars_variante.png", Descrizione = "Mars", IDColore = 9097}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/vista_variante.png", Descrizione = "Vista", IDColore = 9101}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/finegoold_variante.png", Descrizione = "Fine Gold", IDColore = 9093}
            };
            return lista;
        }

        /// <summary>
        /// Fixed list, built fresh on each call. It contains the GetListaColoriEasy1 entries, with
        /// two more placed between "Platinum" and "Misty rose".
        /// </summary>
        public static List<EasyCopertina> GetListaColoriEasy4()
        {
            List<EasyCopertina> lista = new List<EasyCopertina>(){
                new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_cuorirossi_14703.png", Descrizione = "Cuori Rossi", IDColore = 14703}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_animalettiavorio_14704.png", Descrizione = "Animaletti avorio", IDColore = 14704}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_animalettiverde_14705.png", Descrizione = "Animaletti verde", IDColore = 14705}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_redlaurea_14706.png", Descrizione = "Laurea rossa", IDColore = 14706}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_jeans_13685.png", Descrizione = "Jeans", IDColore = 13685}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_nuvole_13639.png", Descrizione = "Nuvole", IDColore = 13639}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_father_12096.png", Descrizione = "Father", IDColore = 12096}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_pois_11657.png", Descrizione = "Pois", IDColore = 11657}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_painter_11658.png", Descrizione = "Painter", IDColore = 11658}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_bollicine_11659.png", Descrizione = "Bollicine", IDColore = 11659}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_lovered_11590.png", Descrizione = "Love red", IDColore = 11590}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_lovewhite_11591.png", Descrizione = "Love white", IDColore = 11591}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/color_babyblue_11592.png", Descrizione = "Baby blue", IDColore = 11592}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_babypink_11593.png", Descrizione = "Baby pink", IDColore = 11593}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/color_weddingwhite_13642.png", Descrizione = "White gold", IDColore = 11594}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/color_weddingfantasy_11595.png", Descrizione = "Wedding fantasy", IDColore = 11595}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Bianco_6014.jpg", Descrizione = "Ice white", IDColore = 8342}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Blue_3151.jpg", Descrizione = "Shiny blue", IDColore = 8344}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Bronzo_5439.jpg", Descrizione = "Fusion bronze", IDColore = 8346}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Nero_2623.jpg", Descrizione = "Coal mine", IDColore = 8350}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Perla_8286.jpg", Descrizione = "Oyster shell", IDColore = 8352}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Platino_6012.jpg", Descrizione = "Platinum", IDColore = 8354}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_redchristmas_14595.png", Descrizione = "Red Christmas", IDColore = 14595}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_redstars_14566.png", Descrizione = "Red Stars", IDColore = 14566}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Rosa_3106.jpg", Descrizione = "Misty rose", IDColore = 8358}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Rosso_2295.jpg", Descrizione = "Red fever", IDColore = 8360}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Verde_2639.jpg", Descrizione = "Bitter green", IDColore = 8362}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/punch_variante.png", Descrizione = "Punch", IDColore = 9099}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/lagoon_variante.png", Descrizione = "Lagoon", IDColore = 9095}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/mars_variante.png", Descrizione = "Mars", IDColore = 9097}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/vista_variante.png", Descrizione = "Vista", IDColore = 9101}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/finegoold_variante.png", Descrizione = "Fine Gold", IDColore = 9093}
            };
            return lista;
        }

        /// <summary>
        /// Same as GetListaColoriEasy4 from "Jeans" onward, without the four entries that open that
        /// list.
        /// </summary>
        public static List<EasyCopertina> GetListaColoriEasy5()
        {
            List<EasyCopertina> lista = new List<EasyCopertina>(){
                new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_jeans_13685.png", Descrizione = "Jeans", IDColore = 13685}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_nuvole_13639.png", Descrizione = "Nuvole", IDColore = 13639}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_father_12096.png", Descrizione = "Father", IDColore = 12096}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_pois_11657.png", Descrizione = "Pois", IDColore = 11657}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_painter_11658.png", Descrizione = "Painter", IDColore = 11658}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_bollicine_11659.png", Descrizione = "Bollicine", IDColore = 11659}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_lovered_11590.png", Descrizione = "Love red", IDColore = 11590}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_lovewhite_11591.png", Descrizione = "Love white", IDColore = 11591}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/color_babyblue_11592.png", Descrizione = "Baby blue", IDColore = 11592}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_babypink_11593.png", Descrizione = "Baby pink", IDColore = 11593}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/color_weddingwhite_13642.png", Descrizione = "White gold", IDColore = 11594}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/color_weddingfantasy_11595.png", Descrizione = "Wedding fantasy", IDColore = 11595}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Bianco_6014.jpg", Descrizione = "Ice white", IDColore = 8342}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Blue_3151.jpg", Descrizione = "Shiny blue", IDColore = 8344}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Bronzo_5439.jpg", Descrizione = "Fusion bronze", IDColore = 8346}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Nero_2623.jpg", Descrizione = "Coal mine", IDColore = 8350}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Perla_8286.jpg", Descrizione = "Oyster shell", IDColore = 8352}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Platino_6012.jpg", Descrizione = "Platinum", IDColore = 8354}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_redchristmas_14595.png", Descrizione = "Red Christmas", IDColore = 14595}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_redstars_14566.png", Descrizione = "Red Stars", IDColore = 14566}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Rosa_3106.jpg", Descrizione = "Misty rose", IDColore = 8358}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Rosso_2295.jpg", Descrizione = "Red fever", IDColore = 8360}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/COLOR_Verde_2639.jpg", Descrizione = "Bitter green", IDColore = 8362}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/punch_variante.png", Descrizione = "Punch", IDColore = 9099}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/lagoon_variante.png", Descrizione = "Lagoon", IDColore = 9095}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/mars_variante.png", Descrizione = "Mars", IDColore = 9097}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/vista_variante.png", Descrizione = "Vista", IDColore = 9101}
                ,new EasyCopertina(){ ImageUrl = "Images/Easy/Copertine/finegoold_variante.png", Descrizione = "Fine Gold", IDColore = 9093}
            };
            return lista;
        }

        /// <summary>
        /// Fixed twin-set design list, built fresh on each call, with images under Images/TwinSet.
        /// </summary>
        public static List<EasyCopertina> GetListaTwinSet()
        {
            List<EasyCopertina> lista = new List<EasyCopertina>(){
                 new EasyCopertina(){ ImageUrl = "Images/TwinSet/fantasy_twinset.jpg", Descrizione = "Fantasy", IDColore = 10047}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/hotel_twinset.jpg", Descrizione = "Hotel", IDColore = 10049}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/face_twinset.jpg", Descrizione = "Face", IDColore = 10051}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/tulips_twinset.jpg", Descrizione = "Tulips", IDColore = 10053}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/clover_twinset.jpg", Descrizione = "Clover", IDColore = 10055}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/bears_twinset.jpg", Descrizione = "Bears", IDColore = 10057}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/green_twinset.jpg", Descrizione = "Green", IDColore = 10059}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/lilies_twinset.jpg", Descrizione = "Lilies", IDColore = 10061}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/orchids_twinset.jpg", Descrizione = "Orchids", IDColore = 10063}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/dogs_twinset.jpg", Descrizione = "Dogs", IDColore = 10065}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/vintage_twinset.jpg", Descrizione = "Vintage", IDColore = 10067}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/cats_twinset.jpg", Descrizione = "Cats", IDColore = 10069}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/flowers_twinset.jpg", Descrizione = "Flowers", IDColore = 10071}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/travel_twinset.jpg", Descrizione = "Travel", IDColore = 10073}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/maps_twinset.jpg", Descrizione = "Maps", IDColore = 10075}
            };
            return lista;
        }

        /// <summary>
        /// Returns the same fifteen entries as GetListaTwinSet, as a separate new list.
        /// </summary>
        public static List<EasyCopertina> GetScatolaTwinSet()
        {
            List<EasyCopertina> lista = new List<EasyCopertina>(){
                 new EasyCopertina(){ ImageUrl = "Images/TwinSet/fantasy_twinset.jpg", Descrizione = "Fantasy", IDColore = 10047}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/hotel_twinset.jpg", Descrizione = "Hotel", IDColore = 10049}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/face_twinset.jpg", Descrizione = "Face", IDColore = 10051}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/tulips_twinset.jpg", Descrizione = "Tulips", IDColore = 10053}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/clover_twinset.jpg", Descrizione = "Clover", IDColore = 10055}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/bears_twinset.jpg", Descrizione = "Bears", IDColore = 10057}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/green_twinset.jpg", Descrizione = "Green", IDColore = 10059}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/lilies_twinset.jpg", Descrizione = "Lilies", IDColore = 10061}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/orchids_twinset.jpg", Descrizione = "Orchids", IDColore = 10063}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/dogs_twinset.jpg", Descrizione = "Dogs", IDColore = 10065}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/vintage_twinset.jpg", Descrizione = "Vintage", IDColore = 10067}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/cats_twinset.jpg", Descrizione = "Cats", IDColore = 10069}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/flowers_twinset.jpg", Descrizione = "Flowers", IDColore = 10071}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/travel_twinset.jpg", Descrizione = "Travel", IDColore = 10073}
                ,new EasyCopertina(){ ImageUrl = "Images/TwinSet/maps_twinset.jpg", Descrizione = "Maps", IDColore = 10075}
            };
            return lista;
        }

        /// <summary>
        /// Finds a format node by ID with App.Listino.GetNodoByFormato, not by searching the covers
        /// node. It returns null when the covers node cannot be obtained. Calling it runs
        /// GetNodoCopertina, with its isFoil switch and its merge into the tree.
        /// </summary>
        public static NodoValueFormatoInfo GetCopertina(int IDCopertina)
        {
            Nodo nCopertine = GetNodoCopertina();
            if (nCopertine == null) { return null; }
            NodoValueFormatoInfo copertina = App.Listino.GetNodoByFormato(IDCopertina);
            
            if (nCopertine == null) { return null; }
            return copertina;
        }

        /// <summary>
        /// Finds the suitcase format that goes with a cover. It reads the cover's
        /// "CoordinatoValigia" tag and scans suitcase entries whose "Tag" equals it exactly. It
        /// returns the first format node whose name contains the book format, and tries the swapped
        /// orientation only after all of that entry's formats fail. Returns null when the cover has
        /// no tag or nothing matches.
        /// </summary>
        public static NodoValueFormatoInfo GetCoordinatoValigia(CalroBex.Nodo NodoCopertina, string FormatoLibro)
        {
            NodoValueString NodoTagValigia = (NodoValueString)NodoCopertina.Nodes.FindChildByName("CoordinatoValigia");
            if (NodoTagValigia == null) { return null; }
            Nodo NodoValigie = GetNodoValigie();
            Nodo NodoValigia = null;
            NodoValueString NodoTag = null;
            string formatoinv = GetFormatoInverso(FormatoLibro);
            // If one tagged entry has no suitable format, matching goes on to later entries with
            // the same tag. Every child of "Formati" is cast to NodoValueFormatoInfo here, and the
            // tests are case-sensitive.
            foreach (Nodo nodo in NodoValigie.Nodes)
            {
                NodoTag = (NodoValueString)nodo.Nodes.FindChildByName("Tag");
                if (NodoTag != null && NodoTag.Valore == NodoTagValigia.Valore)
                {
                    NodoValigia = nodo.Nodes.FindChildByName("Formati");
                    foreach (NodoValueFormatoInfo Formato in NodoValigia.Nodes)
                    {
                        if (Formato.Name.Contains(FormatoLibro)) { return Formato; }
                    }
                    if (!string.IsNullOrEmpty(formatoinv))
                    {
                        foreach (NodoValueFormatoInfo Formato in NodoValigia.Nodes)
                        {
                            if (Formato.Name.Contains(formatoinv)) { return Formato; }
                        }
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// Returns the image of a named colour of an accessory. Spaces are removed from the name
        /// before matching a "Colori" child by Name, and "Immagine2" is preferred over "Immagine".
        /// An empty name, a null node, or a missing colour or image gives null.
        /// </summary>
        public static ImmagineEasyRet GetImmagineColore(string ColoreSelezionato, CalroBex.Nodo NodoCopertina)
        {
            if (string.IsNullOrEmpty(ColoreSelezionato))
            {
                return null;
            }
            if (NodoCopertina == null) { return null; }
            Nodo NodoColori = NodoCopertina.Nodes.FindChildByName("Colori");
            if (NodoColori != null)
            {
                string colore = ColoreSelezionato;
                if (colore.Contains(' '))
                {
                    colore = colore.Replace(" ", "");
                }
                Nodo tt = NodoColori.Nodes.FindChildByName(colore);                
                Nodo dd;
                if (tt == null) { return null; }
                dd = tt.Nodes.FindChildByName("Immagine2");
                if (dd == null) { dd = tt.Nodes.FindChildByName("Immagine"); }
                if (dd != null)
                {
                    CommonData.FileDownloadInfo fd = new CommonData.FileDownloadInfo();
                    fd.NomeFile = ((NodoValueSinkable)dd).FileName;
                    fd.TipoFile = (CommonData.SyncFileType)((NodoValueSinkable)dd).FileType;
                    return new ImmagineEasyRet() { Image = fd };
                }

            }
            return null;            
        }

        /// <summary>
        /// With a positive colour ID, the ID is turned into a name through the cover colour table
        /// and matched against "Colori" children; "Immagine2" wins over "Immagine". With an ID of 0
        /// or less, the accessory's own images are used, and if it has none, its grandparent's.
        /// </summary>
        public static ImmagineEasyRet GetImmagineCopertina(int IDColore, CalroBex.Nodo NodoCopertina)
        {
            Nodo tmp1 = null;
            if (IDColore > 0)
            {
                Nodo NodoColori = NodoCopertina.Nodes.FindChildByName("Colori");
                if (NodoColori == null) { return null; }
                string colore = GetColoreCopertina(IDColore);
                Nodo tmp = NodoColori.Nodes.FindChildByName(colore);
                // When no child has that Name, the first child whose NomeReale equals it is used.
                if (tmp == null)
                {
                    foreach (Nodo tmp2 in NodoColori.Nodes)
                    {
                        if (tmp2.NomeReale == colore)
                        {
                            tmp = tmp2;
                            break;
                        }
                    }
                }
                if (tmp == null) { return null; }
                tmp1 = tmp.Nodes.FindChildByName("Immagine2");
                if (tmp1 == null) { tmp1 = tmp.Nodes.FindChildByName("Immagine"); }
            }
            else
            {
                tmp1 = NodoCopertina.Nodes.FindChildByName("Immagine2"); //problemi di compatibilità
                if (tmp1 == null) { tmp1 = NodoCopertina.Nodes.FindChildByName("Immagine"); }
                // Parent.Parent is the grandparent; for a format node under an accessory's
                // "Formati" that is the accessory itself. The casts need both parents to exist.
                if (tmp1 == null) { tmp1 = ((Nodo)NodoCopertina.Parent.Parent).Nodes.FindChildByName("Immagine2"); } //provo a cercare il nodo padre il definitivo
                if (tmp1 == null) { tmp1 = ((Nodo)NodoCopertina.Parent.Parent).Nodes.FindChildByName("Immagine"); } //provo a cercare il nodo padre il definitivo
            }
            if (tmp1 != null)
            {
                CommonData.FileDownloadInfo fd = new CommonData.FileDownloadInfo();
                fd.NomeFile = ((NodoValueSinkable)tmp1).FileName;
                fd.TipoFile = (CommonData.SyncFileType)((NodoValueSinkable)tmp1).FileType;
                return new ImmagineEasyRet() { Image = fd };
            }
            return null;
        }

        /// <summary>
        /// Returns the "MaskCopertina" file of the first format child of the cover whose Name
        /// contains the book format string. The test is case-sensitive, and an empty format matches
        /// the first child. Returns null when the format is null or the cover has no "Formati", no
        /// matching child or no mask.
        /// </summary>
        public static CommonData.FileDownloadInfo GetMaskCopertina(NodoValueFormatoInfo NodoFormato, CalroBex.Nodo NodoCopertina)
        {
            Nodo tmp1 = null;
            if (NodoFormato == null) { return null; }
            Nodo NodoFormati = NodoCopertina.Nodes.FindChildByName("Formati");
            if (NodoFormati == null) { return null; }
            string FormatoCopertina = GetFormatoCopertina(NodoFormato);
            Nodo NodoFormatoCop = null;
            foreach (Nodo formato in NodoFormati.Nodes)
            {
                // break keeps the first match in tree order.
                if (formato.Name.Contains(FormatoCopertina)) { NodoFormatoCop = formato; break; }
            }
            if (NodoFormatoCop == null) { return null; }
            tmp1 = NodoFormatoCop.Nodes.FindChildByName("MaskCopertina");
            if (tmp1 != null)
            {
                return new CommonData.FileDownloadInfo()
                {
                    NomeFile = ((NodoValueSinkable)tmp1).FileName,
                    TipoFile = (CommonData.SyncFileType)((NodoValueSinkable)tmp1).FileType
                };
            }
            return null;
        }

        /// <summary>
        /// Same search as GetMaskCopertina, but returns a path. The two failure values differ: null
        /// when the format, "Formati" or a matching child is missing, but an empty string when the
        /// matching child has no mask.
        /// </summary>
        public static string GetMaskCopertinaName(NodoValueFormatoInfo NodoFormato, CalroBex.Nodo NodoCopertina)
        {
            Nodo tmp1 = null;
            if (NodoFormato == null) { return null; }
            Nodo NodoFormati = NodoCopertina.Nodes.FindChildByName("Formati");
            if (NodoFormati == null) { return null; }
            string FormatoCopertina = GetFormatoCopertina(NodoFormato);
            Nodo NodoFormatoCop = null;
            foreach (Nodo formato in NodoFormati.Nodes)
            {
                if (formato.Name.Contains(FormatoCopertina)) { NodoFormatoCop = formato; break; }
            }
            if (NodoFormatoCop == null) { return null; }
            tmp1 = NodoFormatoCop.Nodes.FindChildByName("MaskCopertina");
            if (tmp1 != null)
            {
                CommonData.FileDownloadInfo fd = new CommonData.FileDownloadInfo();
                fd.NomeFile = ((NodoValueSinkable)tmp1).FileName;
                fd.TipoFile = (CommonData.SyncFileType)((NodoValueSinkable)tmp1).FileType;
                // GetDirectory with TipoFileDownload.Online picks the folder for the file type,
                // and Path.Combine joins it with the file name.
                return Path.Combine(CommonData.FileTypeInfo.GetDirectory(fd.TipoFile, CommonData.TipoFileDownload.Online), fd.NomeFile);
            }
            return "";
        }
        
        /// <summary>
        /// Returns the box node's own "Immagine" file, or null when it has none.
        /// </summary>
        public static ImmagineEasyRet GetImmagineScatola(int IDColore, CalroBex.Nodo NodoScatola)
        {
            Nodo tmp1 = null;
            tmp1 = NodoScatola.Nodes.FindChildByName("Immagine");
            if (tmp1 != null)
            {
                CommonData.FileDownloadInfo fd = new CommonData.FileDownloadInfo();
                fd.NomeFile = ((NodoValueSinkable)tmp1).FileName;
                fd.TipoFile = (CommonData.SyncFileType)((NodoValueSinkable)tmp1).FileType;
                return new ImmagineEasyRet() { Image = fd };
            }
            return null;
        }

        /// <summary>
        /// Suitcase image. With a positive ID, the colour name comes from the suitcase table and
        /// must match a "Colori" child by Name. Only "Immagine" is read, with no "Immagine2" or
        /// NomeReale fallback. With an ID of 0 or less, the suitcase's own image is used.
        /// </summary>
        public static ImmagineEasyRet GetImmagineValigia(int IDColore, CalroBex.Nodo NodoValigia)
        {
            Nodo tmp1 = null;
            if (IDColore > 0)
            {
                Nodo NodoColori = NodoValigia.Nodes.FindChildByName("Colori");
                if (NodoColori == null) { return null; }

                string colore = GetColoreValigia(IDColore);
                Nodo tmp = NodoColori.Nodes.FindChildByName(colore);
                if (tmp == null) { return null; }
                tmp1 = tmp.Nodes.FindChildByName("Immagine");
            }
            else
            {
                tmp1 = NodoValigia.Nodes.FindChildByName("Immagine");
            }
            if (tmp1 != null)
            {
                CommonData.FileDownloadInfo fd = new CommonData.FileDownloadInfo();
                fd.NomeFile = ((NodoValueSinkable)tmp1).FileName;
                fd.TipoFile = (CommonData.SyncFileType)((NodoValueSinkable)tmp1).FileType;
                return new ImmagineEasyRet() { Image = fd };
            }
            return null;
        }

        /// <summary>
        /// Frame image. A positive ID is resolved through the cover colour table and matched by
        /// Name under the frame's "Colori". Otherwise the image comes from the grandparent, so for
        /// an ID of 0 the node passed in must sit two levels below the node holding "Immagine".
        /// </summary>
        public static ImmagineEasyRet GetImmagineCornice(CalroBex.Nodo NodoCornice, int IDColore)
        {
            Nodo tmp1 = null;
            if (IDColore > 0)
            {
                Nodo NodoColori = NodoCornice.Nodes.FindChildByName("Colori");
                if (NodoColori == null) { return null; }

                string colore = GetColoreCopertina(IDColore);
                Nodo tmp = NodoColori.Nodes.FindChildByName(colore);
                if (tmp == null) { return null; }
                tmp1 = tmp.Nodes.FindChildByName("Immagine");
            }
            else
            {
                tmp1 = NodoCornice.Parent.Parent.Nodes.FindChildByName("Immagine");
            }
            if (tmp1 != null)
            {
                CommonData.FileDownloadInfo fd = new CommonData.FileDownloadInfo();
                fd.NomeFile = ((NodoValueSinkable)tmp1).FileName;
                fd.TipoFile = (CommonData.SyncFileType)((NodoValueSinkable)tmp1).FileType;
                return new ImmagineEasyRet() { Image = fd };
            }
            return null;
        }

        #endregion methods

        /// <summary>
        /// Shared switch for the whole process. Any value above zero makes GetNodoCopertina return
        /// the foil covers, and GetCopertineValigePro copies it into each item's IsFoil. It keeps
        /// its value until a caller changes it, so it must be set before calling the cover methods.
        /// </summary>
        public static int isFoil = 0;
    }
}
