/*
 * Finds and fetches the two files behind a graphic in App.ListinoGrafiche, taken from its child
 * nodes "GraficaDontCare" and "MascheraDontCare", each a NodoValueSinkable with a file name and
 * type. Paths are the printable-file directory for the type plus the file name. CheckGraficaPath
 * and GetGraficaPath only look at the disk. GetGrafica and GetGrafiche collect nodes for
 * LoadFromWeb, which fetches them one at a time and raises DownloadGraficheCompleted once with
 * every InfoFile collected. When there is nothing to fetch, the event fires at once with an empty
 * list.
 */
using System;
using System.Collections.Generic;
using CalroBex;
using System.Windows.Forms;
using CommonData;
using System.IO;
using FileTransfer.Download;
using CommonData.NodoElements;

namespace TorvoLin.Manager
{
    public class SyncManager : ISyncManager
    {
        public event EventHandler<EventArgsInfoFile> DownloadGraficheCompleted;

        /// <summary>
        /// Returns false as soon as a referenced file is missing; an unknown ID or a graphic with
        /// no such children gives true.
        /// </summary>
        public bool CheckGraficaPath(int IDGrafica)
        {
            Nodo n = App.ListinoGrafiche.GetNodoByIDGrafica(IDGrafica);
            if (n != null)
            {
                // A child of another type makes this cast throw, while a missing child gives null
                // and is skipped.
                var v = (NodoValueSinkable)n.Nodes.FindChildByName("GraficaDontCare");
                if (v != null)
                {
                    if (!File.Exists(Path.Combine(FileTypeInfo.GetDirectory((SyncFileType)v.FileType, TipoFileDownload.PrintableFile), v.FileName))) { return false; }
                }
                v = (NodoValueSinkable)n.Nodes.FindChildByName("MascheraDontCare");
                if (v != null)
                {
                    if (!File.Exists(Path.Combine(FileTypeInfo.GetDirectory((SyncFileType)v.FileType, TipoFileDownload.PrintableFile), v.FileName))) { return false; }
                }
            }
            return true;
        }

        public void GetGrafiche(List<int> IDGrafiche)
        {
            List<Nodo> daScaricare = new List<Nodo>();
            // Nodes from all IDs go into one list, so a repeated ID adds its nodes twice.
            foreach (var IDGrafica in IDGrafiche)
            {
                daScaricare.AddRange(GetNodiSynkable(IDGrafica));
            }
            if (daScaricare.Count > 0)
            {
                LoadFromWeb(daScaricare);
            }
            else
            {
                // Raised synchronously on the caller's thread when no graphic has nodes to fetch.
                if (DownloadGraficheCompleted != null)
                {
                    DownloadGraficheCompleted(this, new EventArgsInfoFile(new List<InfoFile>()));
                }
            }


        }

        public void GetGrafica(int IDGrafica)
        {
            List<Nodo> daScaricare = GetNodiSynkable(IDGrafica);
            if (daScaricare.Count > 0)
            {
                LoadFromWeb(daScaricare);
            }
            else
            {
                if (DownloadGraficheCompleted != null)
                {
                    DownloadGraficheCompleted(this, new EventArgsInfoFile(new List<InfoFile>()));
                }
            }

        }

        /// <summary>
        /// Nodes are added whether or not their files exist; existing files are detected later by
        /// DownloadManager.RequestAsync, which reports them through the same completion event.
        /// </summary>
        private List<Nodo> GetNodiSynkable(int IDGrafica)
        {
            List<Nodo> daScaricare = new List<Nodo>();
            Nodo n = App.ListinoGrafiche.GetNodoByIDGrafica(IDGrafica);
            if (n != null)
            {
                var v = (NodoValueSinkable)n.Nodes.FindChildByName("GraficaDontCare");
                if (v != null)
                {
                    string percorso = Path.Combine(FileTypeInfo.GetDirectory((SyncFileType)v.FileType, TipoFileDownload.PrintableFile), v.FileName);
                    daScaricare.Add(v);
                }

                v = (NodoValueSinkable)n.Nodes.FindChildByName("MascheraDontCare");
                if (v != null)
                {
                    string percorso = Path.Combine(FileTypeInfo.GetDirectory((SyncFileType)v.FileType, TipoFileDownload.PrintableFile), v.FileName);
                    daScaricare.Add(v);
                }
            }
            return daScaricare;
        }

        /// <summary>
        /// Both paths stay empty strings for an unknown graphic or a missing child node.
        /// </summary>
        public void GetGraficaPath(int IDGrafica, out string GraficaPath, out string MascheraPath)
        {
            GraficaPath = "";
            MascheraPath = "";
            Nodo n = App.ListinoGrafiche.GetNodoByIDGrafica(IDGrafica);
            if (n != null)
            {
                var v = (NodoValueSinkable)n.Nodes.FindChildByName("GraficaDontCare");
                if (v != null)
                {
                    GraficaPath = Path.Combine(FileTypeInfo.GetDirectory((SyncFileType)v.FileType, TipoFileDownload.PrintableFile), v.FileName);
                }
                v = (NodoValueSinkable)n.Nodes.FindChildByName("MascheraDontCare");
                if (v != null)
                {
                    MascheraPath = Path.Combine(FileTypeInfo.GetDirectory((SyncFileType)v.FileType, TipoFileDownload.PrintableFile), v.FileName);
                }
            }
        }

        /// <summary>
        /// The list passed in is consumed: each completion removes its first element, so callers
        /// must not reuse it.
        /// </summary>
        public void LoadFromWeb(List<Nodo> nodiSyncable)
        {
            List<InfoFile> ElementiScaricati = new List<InfoFile>();
            if (nodiSyncable.Count > 0)
            {
                NodoValueSinkable toDownload = null;
                DownloadManager dwn = new DownloadManager();
                // The handler assumes the head of the list is the file that just finished, which
                // holds only because requests are made one at a time. IDFile is the parent's
                // IDGraficaDontCare for mask files too.
                dwn.AgganciaEvento((object sender, DownloadFileCompleteEventArgs e) =>
                {
                    ElementiScaricati.Add(new InfoFile() { FullPath = e.DownloadedFile.NomeFile, Name = nodiSyncable[0].Parent.Name, IDFile = ((NodoValueGraficaInfo)nodiSyncable[0].Parent).IDGraficaDontCare });
                    nodiSyncable.RemoveAt(0);
                    if (nodiSyncable.Count > 0)
                    {
                        toDownload = (NodoValueSinkable)nodiSyncable[0];
                        // If the next file is already on disk, RequestAsync invokes this handler
                        // again before returning, so a run of local files is handled recursively
                        // on the same stack.
                        dwn.RequestAsync(toDownload.FileName, (SyncFileType)toDownload.FileType);
                    }
                    else
                    {
                        // The handler is unhooked before the final event so the DownloadManager no
                        // longer calls it.
                        dwn.DistaccaEvento();
                        if (DownloadGraficheCompleted != null)
                        {
                            DownloadGraficheCompleted(this, new EventArgsInfoFile(ElementiScaricati));
                        }
                    }
                });
                // Starts the chain. For example, with a local graphic and a missing mask, this
                // call completes the graphic at once and requests the mask, and the mask's
                // completion raises the event with two entries.
                toDownload = (NodoValueSinkable)nodiSyncable[0];
                dwn.RequestAsync(toDownload.FileName, (SyncFileType)toDownload.FileType);
            }
            else
            {
                if (DownloadGraficheCompleted != null)
                {
                    DownloadGraficheCompleted(this, new EventArgsInfoFile(ElementiScaricati));
                }
            }
        }
    }
}
