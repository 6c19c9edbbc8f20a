/*
 * Builds the list of themes from the App.ListinoGrafiche tree and downloads the files of graphics
 * nodes one after another. RefreshData treats a node as a theme only when it has a Thumb child,
 * and fills the theme's background and frame lists from its grafiche and cornici children.
 * LoadFromWeb starts each download after the previous one completes and reports all downloaded
 * files through a static event. Tema hands out random backgrounds and frames, drawing indexes from
 * a pool so repeats wait until the pool is used up.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalroBex;
using System.ComponentModel;
using CommonData;
using System.Windows;

namespace TorvoLin.ViewModel
{
    public class TemiModel : INotifyPropertyChanged
    {
        ObservableCollection<Tema> temi = new ObservableCollection<Tema>();

        /// <summary>
        /// App.ListinoGrafiche must already be loaded when this model is created, since the
        /// constructor reads the TemiSilver branch at once.
        /// </summary>
        public TemiModel()
        {
            RefreshData("TemiSilver");
        }

        public ObservableCollection<Tema> Temi
        {
            get { return temi; }
            set { temi = value; RaisePropertyChangedEvent("Temi"); }
        }

        /// <summary>
        /// Static, so every subscriber receives the completion of any LoadFromWeb call, with sender
        /// null when there was nothing to download.
        /// </summary>
        public static event EventHandler<EventArgsInfoFile> DownloadGraficheCompleted;
        public static void LoadFromWeb(String downloadNode)
        {                        
            var nodi = App.ListinoGrafiche.GetChildNodes(downloadNode);            
            System.Collections.Generic.List<Nodo> nodiSyncable = new System.Collections.Generic.List<Nodo>();
            foreach (var nodo in nodi)
            {
                // Only the first direct child named GraficaDontCare of each node is taken; Find
                // with false does not search deeper.
                var elementonodo = nodo.Nodes.Find("GraficaDontCare", false);
                if(elementonodo.Length>0)
                    nodiSyncable.Add((Nodo)elementonodo[0]);                
            }

            List<InfoFile> LayoutScaricati = new List<InfoFile>();

            if (nodiSyncable.Count > 0)
            {
                // Every collected node must be a NodoValueSinkable, and its parent a
                // NodoValueGraficaInfo, or the casts throw.
                NodoValueSinkable toDownload = (NodoValueSinkable)nodiSyncable[0];

                TorvoLin.Manager.DownloadManager dwn = new TorvoLin.Manager.DownloadManager();
                // The handler is attached before the first request so no completion is missed.
                // Requests go one at a time in list order, so nodiSyncable[0] is the node just
                // downloaded; its parent supplies name and ID, then it is removed and the next
                // request starts, or, when none is left, the handler is detached and the collected
                // list is reported.
                dwn.AgganciaEvento((sender, e) =>
                    {
                        LayoutScaricati.Add(new InfoFile
                        {
                            FullPath = e.DownloadedFile.NomeFile,
                            Name = nodiSyncable[0].Parent.Name,
                            IDFile = ((NodoValueGraficaInfo)nodiSyncable[0].Parent).IDGraficaDontCare
                        });

                        nodiSyncable.RemoveAt(0);
                        if (nodiSyncable.Count > 0)
                        {
                            NodoValueSinkable prossimoDownload = (NodoValueSinkable)nodiSyncable[0];
                            dwn.RequestAsync(prossimoDownload.FileName, (CommonData.SyncFileType)prossimoDownload.FileType);
                        }
                        else
                        {
                            dwn.DistaccaEvento();
                            if (DownloadGraficheCompleted != null)
                                DownloadGraficheCompleted(sender, new CommonData.EventArgsInfoFile(LayoutScaricati));
                        }

                    });
                dwn.RequestAsync(toDownload.FileName, (CommonData.SyncFileType)toDownload.FileType);
            }
            else
            {
                // With no downloadable nodes the event is raised at once, synchronously, with an
                // empty list.
                if (DownloadGraficheCompleted != null)
                    DownloadGraficheCompleted(null, new CommonData.EventArgsInfoFile(LayoutScaricati));
            }
        }

        /// <summary>
        /// Rebuilds temi in place, so its own collection events reach the view; the Temi setter and
        /// its PropertyChanged are not used.
        /// </summary>
        public void RefreshData(string firstNode)
        {            
            temi.Clear();
            Tema t;
            GraficaWithImage gthumb;
            int idN=0;

            // The result is keyed by theme node, each key giving its child nodes, which the loop
            // below reads.
            var nodiFoglia = App.ListinoGrafiche.GetTreeView(firstNode);

            //elenco delle foglie, con all'interno id sfondo, id cornice, thumb

            foreach (System.Windows.Forms.TreeNode nodoTema in nodiFoglia.Keys)
            {
                var thumb = CommonData.NodoElements.ExtensionMethods.FindChildByName(nodoTema.Nodes, "Thumb");
                //se presente il thumb, questo classifica un tema come tale
                if(thumb!=null)
                {
                    t = new Tema();
                    t.Titolo = nodoTema.Text;
                    foreach (System.Windows.Forms.TreeNode nodoFiglio in nodiFoglia[nodoTema])
                    {
                        // Child names are compared lower-cased, so Grafiche and GRAFICHE both
                        // match; the list path joins firstNode, the theme name and the child name
                        // as written, using NodoManager.Separatore.
                        if (nodoFiglio.Text.ToLower() == "grafiche")
                        {
                            foreach (GraficaWithImage grafica in App.ListinoGrafiche.GetListaGrafiche(
                                firstNode+ NodoManager.Separatore + nodoTema.Text + NodoManager.Separatore + nodoFiglio.Text,""))                       
                            {
                                t.GraficheSfondi.Add(grafica);
                            }
                        }
                        if (nodoFiglio.Text.ToLower() == "cornici")
                        {
                            foreach (GraficaWithImage grafica in App.ListinoGrafiche.GetListaGrafiche(
                                firstNode + NodoManager.Separatore + nodoTema.Text + NodoManager.Separatore + nodoFiglio.Text,""))
                            {
                                t.GraficheCornici.Add(grafica);
                            }
                        }
                    }
                    gthumb = new GraficaWithImage();
                    
                    idN=0;

                    gthumb.GraficaInfo = new FileDownloadInfo();
                    gthumb.GraficaInfo.NomeFile = ((NodoValueSinkable)thumb).FileName;
                    gthumb.GraficaInfo.TipoFile = (CommonData.SyncFileType)((NodoValueSinkable)thumb).FileType;
                    // The thumb ID is the numeric file name: 1234.png gives 1234, while a
                    // non-numeric name leaves idN at 0.
                    int.TryParse(System.IO.Path.GetFileNameWithoutExtension(gthumb.GraficaInfo.NomeFile), out idN);
                    gthumb.GraficaInfo.IDFile = idN;

                    t.ShowTema = gthumb;

                    temi.Add(t);
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChangedEvent(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

    /// <summary>
    /// A theme with its background and frame lists and a thumbnail; GetSfondo and GetCornice return
    /// a random entry, or null when the list is empty.
    /// </summary>
    public class Tema : INotifyPropertyChanged
    {
        string titolo = "";

        public GraficaWithImage GetSfondo()
        {
            return GetGrafica(0);
        }

        public GraficaWithImage GetCornice()
        {
            return GetGrafica(1);
        }

        /// <summary>
        /// Pool of indexes not yet returned; it is shared by GetSfondo and GetCornice, so a draw
        /// from either list removes that index for the other as well.
        /// </summary>
        public List<int> NumComb { get; set; }
        /// <summary>
        /// genera un numero casuale. Il programma accetta una lunghezza per generare il numero casuale.
        /// Il numero viene tolto dalla lista, per garantire da ripetizioni. Se la lista va in svuotamento li 
        /// ricaricare
        /// </summary>
        private int getRandomNumber(int len)
        {
            // For len 3 the pool starts as 0, 1, 2; each call draws until it hits a pooled value
            // and removes it, so three calls return each index once. The pool refills when no
            // value below len remains, which lets larger leftovers from a longer list stay in it.
            Random r = new Random();
            int g;
            if (NumComb == null)
            {
                NumComb = new List<int>();
                for (int i = 0; i < len; i++)
                {
                    NumComb.Add(i);
                }
            }
            if (!NumComb.Any(n => n < len))
            {
                for (int i = 0; i < len; i++)
                {
                    NumComb.Add(i);
                }
            }
            // len must be at least 1 for a useful draw; GetGrafica only calls this when the list
            // is not empty.
            g = r.Next(len);
            while (!NumComb.Contains(g))
            {
                g = r.Next(len);
            }
            NumComb.Remove(g);
            return g;
        }

        private GraficaWithImage GetGrafica(int tipo)
        {
            // Type 0 picks from the backgrounds and 1 from the frames; any other value, or an
            // empty list, returns null.
            switch (tipo)
            {
                case 0:
                    if (GraficheSfondi.Count > 0)
                        return GraficheSfondi[getRandomNumber(GraficheSfondi.Count)];
                    break;
                case 1:
                    if (GraficheCornici.Count > 0)
                        return GraficheCornici[getRandomNumber(GraficheCornici.Count)];
                    break;                   
            }
            return null;
        }
        public string Titolo
        {
            get { return titolo; }
            set { titolo = value; RaisePropertyChangedEvent("Titolo"); }
        }
        GraficaWithImage showtema;

        public GraficaWithImage ShowTema
        {
            get { return showtema; }
            set { showtema = value; RaisePropertyChangedEvent("ShowTema"); }
        }

        ObservableCollection<GraficaWithImage> grafichesfondi;
        public ObservableCollection<GraficaWithImage> GraficheSfondi
        {
            get
            {
                // Created on first read, so RefreshData can add to a new Tema without setting the
                // lists.
                if (grafichesfondi == null)
                {
                    grafichesfondi = new ObservableCollection<GraficaWithImage>();
                }
                return grafichesfondi;
            }
            set { grafichesfondi = value; RaisePropertyChangedEvent("GraficheSfondi"); }
        }

        ObservableCollection<GraficaWithImage> grafichecornici;

        public ObservableCollection<GraficaWithImage> GraficheCornici
        {
            get
            {
                if (grafichecornici == null)
                {
                    grafichecornici = new ObservableCollection<GraficaWithImage>();
                }
                return grafichecornici;
            }
            set { grafichecornici = value; RaisePropertyChangedEvent("GraficheCornici"); }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChangedEvent(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        
    }
}
