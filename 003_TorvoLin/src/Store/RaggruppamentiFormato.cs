/*
 * Builds, once, a static list of format groupings from the price list tree and finds the grouping
 * a format belongs to. The static constructor reads several branches of App.Listino in a fixed
 * order. Branches read with RemoveExisting replace earlier groupings that have the same title.
 * GetRaggruppamenti turns each node into a Raggruppamento from its title, subtitle, box flag and
 * format children, then sets family-wide flags from each format's own node. GetRaggruppamento
 * scans the list in order and returns the first grouping that lists the format id.
 */
using CommonData;
using CommonData.StoreElement;
using CommonData.NodoElements;
using CalroBex;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoLin.Store
{
    class RaggruppamentiFormato
    {
        
        /// <summary>
        /// Filled by the static constructor. The order matters to GetRaggruppamento, which returns
        /// the first match.
        /// </summary>
        public static List<Raggruppamento> Raggruppamenti = new List<Raggruppamento>();

        /// <summary>
        /// Runs on first use of the class, so App.Listino must already be loaded by then. Special
        /// and standard groupings go in first. The Silver branch then replaces any grouping with a
        /// matching title. The outgoing branch does the same on top, and it is read only when an
        /// IsDebug file exists in the base folder.
        /// </summary>
        static RaggruppamentiFormato()
        {
            GetRaggruppamenti(App.Listino.GetChildNodes("TipografiaæRaggruppamentiSpeciali"), false);
            GetRaggruppamenti(App.Listino.GetChildNodes("RaggruppamentoFormati"), false);
            GetRaggruppamenti(App.Listino.GetChildNodes("RaggruppamentoFormatiSilver"), true);
            if (System.IO.File.Exists(System.IO.Path.Combine(CommonData.ZentazoPath.ZentazoFolderBase,"IsDebug")))
            {
                GetRaggruppamenti(App.Listino.GetChildNodes("RaggruppamentoFormatiInUscita"), true);
            }
        }

        /// <summary>
        /// Each node in nodi yields at most one grouping. With RemoveExisting true, a grouping
        /// already in the list with the same title is dropped before the new one is added, e.g. a
        /// Silver "Album" replaces the standard "Album".
        /// </summary>
        private static void GetRaggruppamenti(List<Nodo> nodi, bool RemoveExisting)
        {
            foreach (Nodo ragr in nodi)
            {
                try
                {
                    bool DoAdd = true;
                    Raggruppamento raggr = new Raggruppamento();
                    foreach (Nodo SottoNodo in ragr.Nodes)
                    {
                        // These checks look at the grouping node, not the current child, so they
                        // give the same answer on every pass. A NoSilver child, or a SkipSilver
                        // child with no Version or with a Version above 1, stops the loop on its
                        // first pass, and the grouping keeps none of its children's data.
                        if (ragr.Nodes.FindChildByName("NoSilver") != null)
                        {
                            break;
                        }
                        else if (ragr.Nodes.FindChildByName("SkipSilver") != null && (ragr.Nodes.FindChildByName("SkipSilver").Nodes.FindChildByName("Version") == null || (ragr.Nodes.FindChildByName("SkipSilver").Nodes.FindChildByName("Version") as NodoValueInt).Valore > 1))
                        {
                            break;
                        }

                        // The SkipSilver child carries no data of its own; it is only tested
                        // above.
                        if (SottoNodo.Name == "SkipSilver")
                        {

                        }
                        else if (SottoNodo.Name == "Titolo")
                        {
                            // A title marked NoSilver stops reading at that point. Children after
                            // it are ignored, while those already read are kept.
                            if (SottoNodo.Nodes.FindChildByName("NoSilver") != null)
                            {
                                break;
                            }
                            else
                            {
                                raggr.Titolo = (SottoNodo as NodoValueString).Valore.Replace("PhotoCollage", "Foto Collage");
                            }
                        }
                        else if (SottoNodo.Name == "Sottotitolo")
                        {
                            // A pipe-separated subtitle also lists the product types, e.g.
                            // "Foto|Poster" gives TipoProdotto [Foto, Poster] and SottoTitolo
                            // "Foto, Poster". A StampeSilver child, when present, overrides both.
                            if ((SottoNodo as NodoValueString).Valore.Contains("|"))
                            {
                                raggr.TipoProdotto = new List<string>((SottoNodo as NodoValueString).Valore.Split('|'));
                            }
                            raggr.SottoTitolo = (SottoNodo as NodoValueString).Valore.Replace("|", ", ");
                            if (SottoNodo.Nodes.FindChildByName("StampeSilver") != null)
                            {
                                Nodo StampeSilver = SottoNodo.Nodes.FindChildByName("StampeSilver");
                                raggr.TipoProdotto = new List<string>((StampeSilver as NodoValueString).Valore.Split('|'));
                                raggr.SottoTitolo = (StampeSilver as NodoValueString).Valore.Replace("|", ", ");
                            }

                        }
                        else if (SottoNodo.Name == "FormCofanetto")
                        {
                            raggr.FormCofanetto = true;
                        }
                        else
                        {
                            // Any other child is taken as a format node; a child marked BRIVOBEX is
                            // used only when running as BRIVOBEX.
                            if (App.IsBrivobex || SottoNodo.Nodes.FindChildByName("BRIVOBEX") == null)
                            {
                                FormatoRaggruppato form = new FormatoRaggruppato();
                                form.DisplayName = SottoNodo.NomeReale;
                                form.IDFormato = (SottoNodo as NodoValueInt).Valore;
                                // The print type markers are checked in sequence, so if several
                                // are present the last one checked wins, with CofMil ranking
                                // highest.
                                if (SottoNodo.Nodes.FindChildByName("FotoLuc") != null)
                                {
                                    form.TipologiaStampa = TipoFoto.Foto;
                                }
                                if (SottoNodo.Nodes.FindChildByName("FotoSat") != null)
                                {
                                    form.TipologiaStampa = TipoFoto.FotoSat;
                                }
                                if (SottoNodo.Nodes.FindChildByName("FotoMil") != null)
                                {
                                    form.TipologiaStampa = TipoFoto.FotoMil;
                                }
                                if (SottoNodo.Nodes.FindChildByName("CofSat") != null)
                                {
                                    form.TipologiaStampa = TipoFoto.CofSat;
                                }
                                if (SottoNodo.Nodes.FindChildByName("CofLuc") != null)
                                {
                                    form.TipologiaStampa = TipoFoto.Cof;
                                }
                                if (SottoNodo.Nodes.FindChildByName("CofMil") != null)
                                {
                                    form.TipologiaStampa = TipoFoto.CofMil;
                                }
                                if (App.IsBrivobex)
                                {
                                    Nodo NodoFormato = App.Listino.GetNodoByFormato(form.IDFormato);
                                    // In BRIVOBEX mode a format marked NOSCL is skipped unless it is
                                    // also marked SiBRIVOBEXSilver.
                                    if (NodoFormato != null && NodoFormato.Nodes.FindChildByName("NOSCL") != null && NodoFormato.Nodes.FindChildByName("SiBRIVOBEXSilver") == null)
                                    {
                                        // Skipping here also skips the FormatiDisponibili and
                                        // imgFrame handling below, so the format adds nothing to
                                        // the grouping.
                                        continue;
                                    }
                                }
                                // Each format's FormatiDisponibili value is appended to one list
                                // kept on the grouping, created on first use, and the format is
                                // given that list.
                                if (SottoNodo.Nodes.FindChildByName("FormatiDisponibili") != null)
                                {
                                    if (raggr.FormatiCopertineMystyle == null)
                                    {
                                        raggr.FormatiCopertineMystyle = new List<string>();
                                    }
                                    raggr.FormatiCopertineMystyle.Add((SottoNodo.Nodes.FindChildByName("FormatiDisponibili") as NodoValueString).Valore);
                                    form.FormatiCopertineMystyle = raggr.FormatiCopertineMystyle;
                                }
                                if (SottoNodo.Nodes.FindChildByName("imgFrame") != null)
                                {
                                    // The frame graphic belongs to the grouping, so a later format
                                    // with imgFrame overwrites an earlier one.
                                    NodoValueSinkable fileGrafico = (NodoValueSinkable)SottoNodo.Nodes.FindChildByName("imgFrame");
                                    raggr.GraficaOverride = new CommonData.FileDownloadInfo();
                                    raggr.GraficaOverride.NomeFile = ((CommonData.ISyncFile)fileGrafico).FileName;
                                    raggr.GraficaOverride.TipoFile = ((CommonData.ISyncFile)fileGrafico).FileType;
                                }
                                raggr.IDFormati.Add(form);
                            }
                        }
                    }
                    // One format with the marker is enough to set the flag for the whole family;
                    // in BRIVOBEX mode the flag is set to false instead.
                    foreach (var form in raggr.IDFormati)
                    {
                        // Flags are read from the format's node in the whole price list, not from
                        // the grouping's child. A format id not found there is passed over.
                        Nodo fo = App.Listino.GetNodoByFormato(form.IDFormato);

                        if (fo != null)
                        {
                            if (fo.Nodes.FindChildByName("LoCreiamoNoi") != null)
                            {
                                raggr.LoCreamoNoi = App.IsBrivobex ? false : true;
                            }

                            if (fo.Nodes.FindChildByName("Visionatore") != null)
                            {
                                raggr.Visionatore = App.IsBrivobex ? false : true;
                            }
                        }
                    }
                    // Groupings are matched by title only. The old entry is removed before the new
                    // one is added, so the new grouping takes the end of the list rather than the
                    // old position.
                    if (RemoveExisting)
                    {
                        var it = Raggruppamenti.FirstOrDefault(x => x.Titolo == raggr.Titolo);
                        if (it != null)
                            Raggruppamenti.Remove(it);
                    }
                    if (DoAdd)
                    {
                        Raggruppamenti.Add(raggr);
                    }
                }
                catch (Exception ex)
                {
                    // A grouping whose node fails to parse is left out, for example when a child
                    // is not of the expected node type, and the loop moves on to the next node.
                    var m = ex.Message;
                }
            }
        }


        /// <summary>
        /// Returns the first grouping, in list order, that contains a format with this id, or null
        /// when none does. A format listed in two groupings resolves to the one earlier in the
        /// list.
        /// </summary>
        public static Raggruppamento GetRaggruppamento(int IDFormato)
        {
            int i = 0;
            foreach (var rag in Raggruppamenti)
            {
                i++;
                var cerca = rag.IDFormati.Where(x => x.IDFormato == IDFormato).FirstOrDefault<FormatoRaggruppato>();
                if (cerca != null)
                {
                    return rag;
                }
            }


            return null;
        }




    }
}
