/*
 * Keeps the graphics price-list node tree up to date and turns its graphic nodes into
 * GraficaWithImage objects for the rest of the app. AggiornaListino runs a task that asks
 * IsUpdateNeed whether to download. If an update is needed, it subscribes
 * Download_DownloadComplete and queues the file with ID -200; if not, it raises
 * ListinoGraficheAggiornato at once. The completion handler loads the XML into the inherited node
 * tree, copies format detail lines into the Store raggruppamenti, and then raises the same event.
 * The query methods resolve a Separatore-delimited path starting from "Root" and recurse through
 * array nodes to collect, count or mark graphics.
 */
using CommonData;
using CommonData.NodoElements;
using CommonData.StoreElement;
using FileTransfer;
using TorteNex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using CalroBex;


namespace TorvoLin.Manager
{
    public class ListinoGraficheManager : NodoManager
    {
        /// <summary>
        /// Can be raised from inside the task started by AggiornaListino, so handlers may run off
        /// the UI thread.
        /// </summary>
        public event EventHandler<AggiornaListinoEventArg> ListinoGraficheAggiornato;

        /// <summary>
        /// AggiornaListino sets this to false when it starts a round, and CallListinoAggiornato
        /// sets it to true when the round ends, whether it succeeded or not.
        /// </summary>
        public bool IsListinoAggiornato { get; set; }

        #region Update

        /// <summary>
        /// Returns true when a download is needed: the local file is missing, or its "Versione"
        /// node is missing, empty or unreadable, or it holds a lower version than the server
        /// reports. For example, local 12 and server 13 gives true, and 13 against 13 gives false.
        /// If the server version cannot be read, it returns false and the local file stays in use.
        /// </summary>
        private bool IsUpdateNeed()
        {
            // A leftover graphics .tmp file is removed first; failures to delete it are ignored.
            try
            {
                if (File.Exists(HaltoPath.ListinoGrafichePath + ".tmp"))
                {
                    File.Delete(HaltoPath.ListinoGrafichePath + ".tmp");
                }
            }
            catch
            {
                
            }

            if (File.Exists(HaltoPath.ListinoPath + ".tmp"))
            {
                // This runs inside the task, so the box blocks that task until it is dismissed,
                // and an update is then requested anyway.
                System.Windows.MessageBox.Show("Attenzione per il corretto funzionamento di del software è necessario eliminare il seguente file\n"+ HaltoPath.ListinoPath + ".tmp", "Errore grave", MessageBoxButton.OK, MessageBoxImage.Stop);
                return true;
            }

            if (!File.Exists(HaltoPath.ListinoGrafichePath))
            {
                return true;
            }
            int version = 0;
            try
            {
                version = FileTransfer.Utility.GetListinoGraficheVersion();
            }
            catch (Exception e)
            {
                Trace.TraceError("Errore GetListinoGraficheVersion: " + e.Message);
                Trace.WriteLine(e);
                // Without a server version nothing can be compared, so no download is queued.
                return false;
            }

            try
            {
                var versione = GetListaNodi("Versione");
                if (versione == null) return true;
                if (versione.Count == 0) return true;
                // If the node is not a NodoValueInt, the cast or member access throws, and the
                // catch below forces an update.
                int v = (versione[0] as NodoValueInt).Valore;
                // The local version is recorded even when a newer one is about to be downloaded.
                App.VersioneGrafiche = v.ToString();
                return v < version;
            }
            catch (Exception)
            {
                return true;
            }
        }

        public void AggiornaListino(bool skip= false)
        {
            // With skip set, IsListinoAggiornato keeps its previous value and no event is raised.
            if (skip) return;

            IsListinoAggiornato = false;
            // The task is started but not awaited, so this method returns before the version check
            // runs.
            var task = new Task(() =>
            {         
                if (IsUpdateNeed())
                {
                    try
                    {
                        App.h5Main.ShowAggiornamentoInCorso();
                        // The handler is subscribed before Add, so a completion raised during or
                        // right after queuing is not missed.
                        App.Download.DownloadComplete += Download_DownloadComplete;
                        // The negative ID marks this special download. Graphics files get their
                        // IDFile from numeric file names in GetRenderGrafica, so the ID is
                        // distinct from those.
                        App.Download.Add(new FileDownloadInfo { IDFile = -200, NomeFile = "grafiche.xml", TipoFile = SyncFileType.ListinoGrafiche });
                    }
                    catch (Exception e)
                    {
                        Trace.TraceError("Errore download listino grafiche: " + e.Message);
                        Trace.WriteLine(e);
                        // Listeners get Esito false; no new list was downloaded.
                        CallListinoAggiornato(false, false);
                    }
                }
                else
                {
                    // The local list is current: success, but nothing new was downloaded.
                    CallListinoAggiornato(true, false);
                }
            });
            task.Start();
        }

        /// <summary>
        /// Queues the design download (ID -300) on every call, with no version check and without
        /// resetting IsListinoAggiornato.
        /// </summary>
        public void AggiornaDesign()
        {
            var task = new Task(() =>
            {              
                try
                {
                    App.Download.DownloadComplete += Download_DownloadCompleteD;
                    App.Download.Add(new FileDownloadInfo { IDFile = -300, NomeFile = "design", TipoFile = SyncFileType.DownloadDesign });
                }
                catch (Exception e)
                {
                    Trace.TraceError("Errore download listino grafiche: " + e.Message);
                    Trace.WriteLine(e);
                    CallListinoAggiornato(false, false);
                }
            });
            task.Start();
        }

        /// <summary>
        /// Queues ID -350 with file type ListinoGrafiche and subscribes the same completion handler
        /// as AggiornaDesign.
        /// </summary>
        public void AggiornaTemiSilver()
        {
            var task = new Task(() =>
            {
                try
                {
                    App.Download.DownloadComplete += Download_DownloadCompleteD;
                    App.Download.Add(new FileDownloadInfo { IDFile = -350, NomeFile = "temisilver", TipoFile = SyncFileType.ListinoGrafiche });
                }
                catch (Exception e)
                {
                    Trace.TraceError("Errore download listino temi: " + e.Message);
                    Trace.WriteLine(e);
                    CallListinoAggiornato(false, false);
                }
            });
            task.Start();
        }

        private void CallListinoAggiornato(bool Esito, bool NuovoListinoScaricato)
        {
            // The flag is set before invoking, so handlers that read IsListinoAggiornato already
            // see true.
            IsListinoAggiornato = true;
            if (ListinoGraficheAggiornato != null)
            {
                ListinoGraficheAggiornato.Invoke(this,
                    new AggiornaListinoEventArg(Esito, NuovoListinoScaricato));
            }
        }

        /// <summary>
        /// Handles the end of the graphics-list download. The finally block raises the event with
        /// Esito and NuovoListinoScaricato both true, even when loading or merging throws.
        /// </summary>
        private void Download_DownloadComplete(object sender, FileTransfer.Download.DownloadFileCompleteEventArgs e)
        {
            // DownloadComplete fires for every queued file, so other IDs are ignored and the
            // subscription is kept for the -200 file.
            if (e.DownloadedFile.IDFile != -200) return;

            try
            {
                // Unsubscribing here stops the handler from accumulating across repeated
                // AggiornaListino calls.
                App.Download.DownloadComplete -= Download_DownloadComplete;

                if (!string.IsNullOrEmpty(e.DownloadedFile.NomeFile))
                {
                    LoadFromXML(e.DownloadedFile.NomeFile, new[] {"listinografiche" });
                    try
                    {
                        // Each detail entry is copied into every FormatoRaggruppato with the same
                        // IDFormato in every raggruppamento. A format that belongs to two groups
                        // is updated in both.
                        DetailsFormato = App.ListinoGrafiche.GetDetailsGruppiFormati("DetailsFormato");

                        if (DetailsFormato != null && DetailsFormato.Count > 0 && Store.RaggruppamentiFormato.Raggruppamenti != null && Store.RaggruppamentiFormato.Raggruppamenti.Count > 0)
                        {
                            foreach (var item in DetailsFormato)
                            {
                                foreach (Raggruppamento rt in Store.RaggruppamentiFormato.Raggruppamenti)
                                {
                                    FormatoRaggruppato fr = rt.IDFormati.Where(x => x.IDFormato == item.IDFormato).FirstOrDefault();
                                    if (fr != null)
                                    {
                                        fr.RigaDettaglio1 = item.RigaDettaglio1;
                                        fr.RigaDettaglio2 = item.RigaDettaglio2;
                                        fr.PrezzoDettaglio2 = item.PrezzoDettaglio2;
                                        fr.RigaDettaglio3 = item.RigaDettaglio3;
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        // On failure, DetailsFormato becomes an empty list rather than null;
                        // formats already updated before the exception keep their new values.
                        DetailsFormato = new List<DetailsFormatoRaggruppato>();
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                CallListinoAggiornato(true, true);
            }
        }

        private void Download_DownloadCompleteD(object sender, FileTransfer.Download.DownloadFileCompleteEventArgs e)
        {
            // Only the -300 design download is handled; any other completion leaves this
            // subscription in place.
            if (e.DownloadedFile.IDFile != -300) return;

            try
            {
                App.Download.DownloadComplete -= Download_DownloadCompleteD;
            }
            catch (Exception)
            {
                
            }
            finally
            {
                CallListinoAggiornato(true, true);
            }
        }
        #endregion

        /// <summary>
        /// Stays null until a graphics-list download completes and is merged.
        /// </summary>
        public List<DetailsFormatoRaggruppato> DetailsFormato { get; set; }



        /// <summary>
        /// Builds a GraficaWithImage from a graphic node; nd must be a NodoValueGraficaInfo, or the
        /// cast throws. Child nodes that are absent leave the matching property at its default. A
        /// file child becomes a FileDownloadInfo whose IDFile is the numeric file name: "1234.png"
        /// gives 1234, and a non-numeric name gives 0.
        /// </summary>
        public GraficaWithImage GetRenderGrafica(Nodo nd)
        {
            if (nd == null) return null;
            var nodoGrafica = (NodoValueGraficaInfo)nd;
            var graf = new GraficaWithImage();
            graf.IDGrafica = nodoGrafica.IDGraficaDontCare;
            graf.Nomegrafica = nodoGrafica.Name;
            int t = 0;

            if ((nodoGrafica).Nodes.Find("IDFormato", true).FirstOrDefault() != null)
            {
                graf.IDFormato = ((NodoValueInt)(nodoGrafica.Nodes.Find("IDFormato", true).FirstOrDefault())).Valore;
            }

            if ((nodoGrafica).Nodes.Find("Layout", true).FirstOrDefault() != null)
            {
                // A Layout node that holds plain text instead of a file reference fills TextLayout
                // and clears HasLayout.
                graf.HasLayout = true;
                var nodoFile = (nodoGrafica.Nodes.Find("Layout", true).FirstOrDefault() as Nodo);
                if (nodoFile != null)
                {
                    if (nodoFile is NodoValueSinkable)
                    {
                        graf.LayoutInfo = new FileDownloadInfo();
                        graf.LayoutInfo.NomeFile = ((NodoValueSinkable)nodoFile).FileName;
                        graf.LayoutInfo.TipoFile = (SyncFileType)((NodoValueSinkable)nodoFile).FileType;
                        // TryParse writes 0 on failure, so reusing t never carries over a previous
                        // ID.
                        int.TryParse(Path.GetFileNameWithoutExtension(graf.LayoutInfo.NomeFile), out t);
                        graf.LayoutInfo.IDFile = t;
                    }
                    else if (nodoFile is NodoValueString)
                    {
                        graf.TextLayout = ((NodoValueString)nodoFile).Valore;
                        graf.HasLayout = false;
                    }
                }
            }
            // A separate TextLayout node wins over text taken from a Layout node.
            if ((nodoGrafica).Nodes.Find("TextLayout", true).FirstOrDefault() != null)
            {
                graf.TextLayout = ((NodoValueString)((nodoGrafica).Nodes.Find("TextLayout", true).FirstOrDefault())).Valore;
            }


            if ((nodoGrafica).Nodes.Find("WidthCM", true).FirstOrDefault() != null)
            {
                graf.WidthCM = ((NodoValueInt)(nodoGrafica.Nodes.Find("WidthCM", true).FirstOrDefault())).Valore;
            }


            // The three file children below are looked up with false, unlike the value lookups
            // above that pass true.
            if ((nodoGrafica.Nodes.Find("GraficaDontCare", false)).FirstOrDefault() != null)
            {
                var nod = (NodoValueSinkable)(nodoGrafica.Nodes.Find("GraficaDontCare", false)).FirstOrDefault();
                graf.GraficaInfo = new FileDownloadInfo();
                graf.GraficaInfo.NomeFile = nod.FileName;
                graf.GraficaInfo.TipoFile = (SyncFileType)nod.FileType;                
                int.TryParse(Path.GetFileNameWithoutExtension(graf.GraficaInfo.NomeFile), out t);
                graf.GraficaInfo.IDFile = t;
            }

            if ((nodoGrafica.Nodes.Find("MascheraDontCare", false)).FirstOrDefault() != null)
            {
                var nod = (NodoValueSinkable)(nodoGrafica.Nodes.Find("MascheraDontCare", false)).FirstOrDefault();
                graf.MascheraInfo = new FileDownloadInfo();
                graf.MascheraInfo.NomeFile = nod.FileName;
                graf.MascheraInfo.TipoFile = (SyncFileType)nod.FileType;
                int.TryParse(Path.GetFileNameWithoutExtension(graf.MascheraInfo.NomeFile), out t);
                graf.MascheraInfo.IDFile = t;
            }

            if ((nodoGrafica.Nodes.Find("Maschera2DontCare", false)).FirstOrDefault() != null)
            {
                var nod = (NodoValueSinkable)(nodoGrafica.Nodes.Find("Maschera2DontCare", false)).FirstOrDefault();
                graf.Maschera2Info = new FileDownloadInfo();
                graf.Maschera2Info.NomeFile = nod.FileName;
                graf.Maschera2Info.TipoFile = (SyncFileType)nod.FileType;
                int.TryParse(Path.GetFileNameWithoutExtension(graf.Maschera2Info.NomeFile), out t);
                graf.Maschera2Info.IDFile = t;
            }

            // These flags depend only on whether a child with that name exists; its value is not
            // read.
            if (nodoGrafica.Nodes.FindChildByName("Zoom") != null)
            {
                graf.MustZoomPreview = true;
            }
            if (nodoGrafica.Nodes.FindChildByName("IsTop") != null)
            {
                graf.IsTopTen = true;
            }
            if (nodoGrafica.Nodes.FindChildByName("DiTendenza") != null)
            {
                graf.IsTendenza = true;
            }

            // A Novita child on the parent marks every graphic under that parent as new; otherwise
            // the graphic's own child is checked.
            if (nodoGrafica.Parent.Nodes.FindChildByName("Novita") != null)
            {
                graf.Novita = true;
            }
            else if (nodoGrafica.Nodes.FindChildByName("Novita") != null)
            {
                graf.Novita = true;
            }
            return graf;
        }

        public GraficaWithImage GetGraficaElements(NodoValueGraficaInfo graf)
        {
            return GetGraficaElements(graf.IDGraficaDontCare);
        }

        public GraficaWithImage GetGraficaElements(int IDGrafica)
        {
            // Returns null for an unknown ID instead of throwing.
            var nd = GetNodoByIDGrafica(IDGrafica);
            if (nd == null) return null;
            return GetRenderGrafica(nd);
        }

        public GraficaWithImage GetGraficaElements(string Tag)
        {
            var nd = GetNodoByTagGrafica(Tag);
            if (nd == null) return null;
            return GetRenderGrafica(nd);
        }



        /// <summary>
        /// Walks from the first "Root" node along the path segments. Each step searches only the
        /// direct children of the first match, for example Root, then A, then all children of that
        /// A named B. Children of every node in the final match are collected. If a segment has no
        /// match, the result is an empty list.
        /// </summary>
        public IEnumerable GetListaGrafiche(string NodoName, string filtro = "")
        {
            List<string> listaNodi = new List<string>();

            // The test uses the whole Separatore string, but Split uses only its first character.
            if (NodoName.Contains(Separatore))
            {
                var split = NodoName.Split(Separatore[0]);
                foreach (var s in split)
                {
                    listaNodi.Add(s);
                }
            }
            else
            {
                listaNodi.Add(NodoName);
            }

            var n = Nodes.Find("Root", true);
            foreach (var name in listaNodi)
            {
                // Once a step finds nothing, n stays empty and the remaining segments are skipped.
                if (n.Length == 0) continue;
                n = n[0].Nodes.Find(name, false);
            }

            var elementi = new List<GraficaWithImage>();

            foreach (var nodoPadre in n)
            {
                foreach (Nodo nd in ((Nodo)nodoPadre).Nodes)
                {
                    ProductByNodo(nd, ref elementi, filtro);
                }
            }
            return elementi;
        }

        /// <summary>
        /// Counts with the same path walk and filter as GetListaGrafiche. The count does not apply
        /// the NoSilver exclusion, so it can differ from that list's length when App.IsBrivobex is
        /// false.
        /// </summary>
        public int GetNumGrafiche(string NodoName, string filtro = "")
        {
            List<string> listaNodi = new List<string>();

            if (NodoName.Contains(Separatore))
            {
                var split = NodoName.Split(Separatore[0]);
                foreach (var s in split)
                {
                    listaNodi.Add(s);
                }
            }
            else
            {
                listaNodi.Add(NodoName);
            }

            var n = Nodes.Find("Root", true);
            foreach (var name in listaNodi)
            {
                if (n.Length == 0) continue;
                n = n[0].Nodes.Find(name, false);
            }

            var elementi = new List<string>();

            foreach (var nodoPadre in n)
            {
                foreach (Nodo nd in ((Nodo)nodoPadre).Nodes)
                {
                    ProductByNodoS(nd, ref elementi, filtro);
                }
            }
            return elementi.Count;
        }

        /// <summary>
        /// Collects graphics exactly as GetListaGrafiche does. Its lasting effect is on
        /// PyInfoData.Security.GraficheEncrypt, which gains each collected IDGrafica once.
        /// </summary>
        public void SetEncrypt(string NodoName, string filtro = "")
        {
            List<string> listaNodi = new List<string>();

            if (NodoName.Contains(Separatore))
            {
                var split = NodoName.Split(Separatore[0]);
                foreach (var s in split)
                {
                    listaNodi.Add(s);
                }
            }
            else
            {
                listaNodi.Add(NodoName);
            }

            var n = Nodes.Find("Root", true);
            foreach (var name in listaNodi)
            {
                if (n.Length == 0) continue;
                n = n[0].Nodes.Find(name, false);
            }

            var elementi = new List<GraficaWithImage>();

            foreach (var nodoPadre in n)
            {
                foreach (Nodo nd in ((Nodo)nodoPadre).Nodes)
                {
                    ProductByNodo(nd, ref elementi, filtro);
                }
            }
            foreach (GraficaWithImage elem in elementi)
            {
                elem.IsEncrypt = true;

                // The Contains check keeps IDs unique when SetEncrypt is called again on
                // overlapping paths.
                if (PyInfoData.Security.GraficheEncrypt.Contains(elem.IDGrafica) == false)
                {
                    PyInfoData.Security.GraficheEncrypt.Add(elem.IDGrafica);
                }
            }
        }

        /// <summary>
        /// Graphic nodes are rendered and added; array nodes are searched recursively; nodes of any
        /// other type are skipped along with their children.
        /// </summary>
        private void ProductByNodo(Nodo nd, ref List<GraficaWithImage> elementi, string filtro = "")
        {
            GraficaWithImage p = null;

            if (nd.TipoNodo == tagNodeType.nodeGraficaInfo)
            {
                // An empty filtro means no filter; otherwise only graphics with a child named
                // filtro are kept.
                if (filtro != "" && nd.Nodes.FindChildByName(filtro) == null) return;
                // Graphics marked NoSilver are left out unless App.IsBrivobex is set.
                if (!App.IsBrivobex && nd.Nodes.FindChildByName("NoSilver") != null) return;

                p = GetRenderGrafica(nd);
                if (p != null) elementi.Add(p);
            }


            if (nd.TipoNodo == tagNodeType.array)
            {
                foreach (Nodo nodo in nd.Nodes)
                {
                    ProductByNodo(nodo, ref elementi, filtro);
                }
            }
        }

        /// <summary>
        /// Adds an empty string for each match, so only the list's count matters; nothing is
        /// rendered.
        /// </summary>
        private void ProductByNodoS(Nodo nd, ref List<string> elementi, string filtro = "")
        {
            if (nd.TipoNodo == tagNodeType.nodeGraficaInfo)
            {
                if (filtro != "" && nd.Nodes.FindChildByName(filtro) == null) return;
                elementi.Add("");
            }


            if (nd.TipoNodo == tagNodeType.array)
            {
                foreach (Nodo nodo in nd.Nodes)
                {
                    ProductByNodoS(nodo, ref elementi, filtro);
                }
            }
        }

    }
}
