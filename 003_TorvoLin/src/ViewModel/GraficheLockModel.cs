/*
 * Supplies the graphic and background lists that views bind to, reading them from
 * App.ListinoGrafiche. SetDataImage fills one of the two lists from a single path.
 * SetDataImageLock fills SfondiLockImage from several categories and repeats each category's
 * newest entry at the front. LoadFromWeb downloads files in sequence and reports them through the
 * static DownloadGraficheCompleted event. Setters raise PropertyChanged so bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using CalroBex;
using System.ComponentModel;
using System.Windows;
using CommonData;

namespace TorvoLin.ViewModel
{
    public class GraficheLockModel : INotifyPropertyChanged
    {
        private ObservableCollection<GraficaWithImage> grafichelockimage;
        public ObservableCollection<GraficaWithImage> GraficheLockImage { get { return grafichelockimage; } set { grafichelockimage = value; RaisePropertyChangedEvent("GraficheLockImage"); } }
        private ObservableCollection<GraficaWithImage> sfondilockimage;
        public ObservableCollection<GraficaWithImage> SfondiLockImage { get { return sfondilockimage; } set { sfondilockimage = value; RaisePropertyChangedEvent("SfondiLockImage"); } }

        public static event EventHandler<EventArgsInfoFile> DownloadGraficheCompleted;

        /// <summary>
        /// Follows the same sequence as ClipArtModel.LoadFromWeb: one request at a time for each
        /// child's first GraficaDontCare node, then a single DownloadGraficheCompleted with every
        /// result. When nothing qualifies, the event fires at once with an empty list and a null
        /// sender.
        /// </summary>
        public static void LoadFromWeb(string downloadNode)
        {
            // vado a prendere i nodi di tipo sincronizzabile
            var nodi = App.ListinoGrafiche.GetChildNodes(downloadNode);
            List<Nodo> nodiSyncable = new List<Nodo>();
            foreach (var nodo in nodi)
            {
                var downloadNodes = nodo.Nodes.Find("GraficaDontCare", false);
                if (downloadNodes.Length > 0)
                    nodiSyncable.Add((Nodo)downloadNodes[0]);
            }

            List<InfoFile> LayoutScaricati = new List<InfoFile>();

            // se ci sono nodi da sincronizzare prendo il primo e lo gestisco
            if (nodiSyncable.Count > 0)
            {
                TorvoLin.Manager.DownloadManager dwn = new TorvoLin.Manager.DownloadManager();
                // nodiSyncable[0] is always the request in flight. The handler records it, drops
                // it and starts the next, then detaches itself after the last.
                dwn.AgganciaEvento(new EventHandler<FileTransfer.Download.DownloadFileCompleteEventArgs>(delegate(object sender, FileTransfer.Download.DownloadFileCompleteEventArgs e)
                {
                    LayoutScaricati.Add(new InfoFile() { FullPath = e.DownloadedFile.NomeFile, Name = nodiSyncable[0].Parent.Name, IDFile = ((NodoValueGraficaInfo)nodiSyncable[0].Parent).IDGraficaDontCare });
                    nodiSyncable.RemoveAt(0);

                    if (nodiSyncable.Count > 0)
                    {
                        var toDownload = (NodoValueSinkable)nodiSyncable[0];
                        dwn.RequestAsync(toDownload.FileName, (SyncFileType)toDownload.FileType);
                    }
                    else
                    {
                        dwn.DistaccaEvento();

                        if (DownloadGraficheCompleted != null)
                        {
                            DownloadGraficheCompleted(sender, new EventArgsInfoFile(LayoutScaricati));
                        }
                    }
                }));

                var primoNodo = (NodoValueSinkable)nodiSyncable[0];
                dwn.RequestAsync(primoNodo.FileName, (SyncFileType)primoNodo.FileType);
            }
            else if (DownloadGraficheCompleted != null)
            {
                DownloadGraficheCompleted(null, new EventArgsInfoFile(LayoutScaricati));
            }
        }

        /// <summary>
        /// tipo 0 fills GraficheLockImage, and any other value fills SfondiLockImage. orderby 1
        /// sorts by Nomegrafica, and any other value keeps the catalogue's order. Unlike
        /// ClipArtModel.SetDataImage, no entries are filtered out.
        /// </summary>
        public void SetDataImage(string pathNode, int tipo = 0, int orderby = 0)
        {
            PhotoLoader.Loader.ClearDownload();
            var q = App.ListinoGrafiche.GetListaGrafiche(pathNode, "").Cast<GraficaWithImage>().ToList();
            ObservableCollection<GraficaWithImage> ListOrd = new ObservableCollection<GraficaWithImage>();
            if (orderby == 1) q = q.OrderBy(x => x.Nomegrafica).ToList();
            foreach (GraficaWithImage gr in q)
            {
                ListOrd.Add(gr);
            }

            if (tipo == 0)
                GraficheLockImage = ListOrd;
            else
                SfondiLockImage = ListOrd;
        }

        /// <summary>
        /// Visits the categories under pathNode in alphabetical order and skips blank names. Each
        /// category's graphics come newest first and are tagged with that category's name.
        /// </summary>
        public void SetDataImageLock(string pathNode, List<string> lsCat)
        {
            PhotoLoader.Loader.ClearDownload();
            List<GraficaWithImage> lgr = new List<GraficaWithImage>();
            ObservableCollection<GraficaWithImage> lgrnuove = new ObservableCollection<GraficaWithImage>();
            foreach (string cat in lsCat.OrderBy(x => x).ToList())
            {
                if (cat.Trim() != "")
                {
                    var q = App.ListinoGrafiche.GetListaGrafiche(pathNode + NodoManager.Separatore + cat, "").Cast<GraficaWithImage>().ToList();
                    q = q.OrderByDescending(x => x.IDGrafica).ToList();
                    foreach (GraficaWithImage gr in q)
                    {
                        gr.Categoria = cat;
                        lgr.Add(gr);
                    }
                    // The newest graphic of each category is copied rather than reused, so the
                    // "Novita" tag does not overwrite the category tag on the entry already in
                    // lgr. Example: category B with ID 9 and category A with IDs 5 and 3 give
                    // Novita 5, Novita 9, then A's 5 and 3, then B's 9.
                    GraficaWithImage gr2 = q.FirstOrDefault();
                    if (gr2 != null)
                        lgrnuove.Add(new GraficaWithImage() { Categoria = "Novita", HasLayout = gr2.HasLayout, GraficaInfo = gr2.GraficaInfo, IDFormato = gr2.IDFormato, IDGrafica = gr2.IDGrafica, IsEncrypt = gr2.IsEncrypt, IsTendenza = gr2.IsTendenza, IsTopTen = gr2.IsTopTen, LayoutInfo = gr2.LayoutInfo, Maschera2Info = gr2.Maschera2Info, MascheraInfo = gr2.MascheraInfo, MustZoomPreview = gr2.MustZoomPreview, Nomegrafica = gr2.Nomegrafica, Novita = gr2.Novita, TextLayout = gr2.TextLayout, WidthCM = gr2.WidthCM });
                }
            }

            ObservableCollection<GraficaWithImage> ListOrd = new ObservableCollection<GraficaWithImage>();
            // inserisco per prime le novità
            lgr.InsertRange(0, lgrnuove);
            foreach (GraficaWithImage gr in lgr)
            {
                ListOrd.Add(gr);
            }

            SfondiLockImage = ListOrd;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
