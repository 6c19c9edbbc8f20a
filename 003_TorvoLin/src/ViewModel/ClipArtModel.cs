/*
 * Builds the clip-art category tree and graphic lists that views bind to, reading everything from
 * App.ListinoGrafiche. RefreshData must run first: it fills CategorieClips, marks encrypted
 * categories in the catalogue and, on its first call, moves phrase categories into
 * CategorieFrasiClips. CategoriePhotoBootClips and TryFindCategoryByName then read the filled
 * categories field. SetDataImage fills ClipArtImage for one category path. The static LoadFromWeb
 * downloads a node's files one after another and reports them through the static
 * DownloadGraficheCompleted event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using CalroBex;
using System.ComponentModel;
using System.Windows;
using System.Security.Permissions;
using CommonData.NodoElements;
using CommonData;

namespace TorvoLin.ViewModel
{
    public class ClipArtModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Both caches are filled only while empty. categoriesboot is filled on the first read of
        /// CategoriePhotoBootClips, and categoriesfrasi by the first RefreshData that finds it
        /// empty. Nothing here clears either one.
        /// </summary>
        private ObservableCollection<ClipArtCategory> categoriesboot = new ObservableCollection<ClipArtCategory>();
        private ObservableCollection<ClipArtCategory> categoriesfrasi = new ObservableCollection<ClipArtCategory>();

        private ObservableCollection<ClipArtCategory> categories;
        public ObservableCollection<ClipArtCategory> CategorieClips { get { return categories; } set { categories = value; RaisePropertyChangedEvent("CategorieClips"); } }
        public ObservableCollection<ClipArtCategory> CategoriePhotoBootClips
        {
            get
            {
                // Because the cache is built only while empty, a later RefreshData does not change
                // what this returns. It reads categories, which stays null until RefreshData has
                // run. Each photo-action category adds its subcategories in name order, or adds
                // itself if it has none.
                if (categoriesboot.Count == 0)
                {
                    foreach (ClipArtCategory cat in categories.Where(x => x.IsFotoAction == true).ToList())
                    {
                        if (cat.SubCategories.Count > 0)
                        {
                            foreach (ClipArtCategory subcat in cat.SubCategories.OrderBy(x => x.CategoryName).ToList())
                            {
                                categoriesboot.Add(subcat);
                            }
                        }
                        else
                            categoriesboot.Add(cat);
                    }
                }
                // Each read returns a fresh sorted copy, so changes made to the returned
                // collection never reach the cache.
                return new ObservableCollection<ClipArtCategory>(categoriesboot.OrderBy(x => x.CategoryName).ToList()); ;
            }
        }

        public ObservableCollection<ClipArtCategory> CategorieFrasiClips
        {
            // There is no setter and no change notification. RefreshData fills this same instance
            // in place, so bound views see the items arrive through the collection's own events.
            get { return categoriesfrasi; }
        }

        private ClipArtCategory selectedcategory;
        public ClipArtCategory SelectedCategoryClip { get { return selectedcategory; } set { selectedcategory = value; RaisePropertyChangedEvent("SelectedCategoryClip"); } }
        private ObservableCollection<GraficaWithImage> graficheimage;
        public ObservableCollection<GraficaWithImage> ClipArtImage { get { return graficheimage; } set { graficheimage = value; RaisePropertyChangedEvent("ClipArtImage"); } }
        private ObservableCollection<GraficaWithImage> grafichefrasiimage;
        public ObservableCollection<GraficaWithImage> FrasiImage { get { return grafichefrasiimage; } set { grafichefrasiimage = value; RaisePropertyChangedEvent("FrasiImage"); } }
        private ObservableCollection<GraficaWithImage> grafichelockimage;
        public ObservableCollection<GraficaWithImage> GraficheLockImage { get { return grafichelockimage; } set { grafichelockimage = value; RaisePropertyChangedEvent("GraficheLockImage"); } }

        /// <summary>
        /// This is a plain field, so reassigning it raises no PropertyChanged.
        /// </summary>
        public ObservableCollection<GraficaWithImage> PhotoFiles = new ObservableCollection<GraficaWithImage>();
        

        public static event EventHandler<EventArgsInfoFile> DownloadGraficheCompleted;

        public ClipArtModel()
        {
        }

        public bool IsCalendari { get; set; }

        /// <summary>
        /// Downloads the file behind the first GraficaDontCare node under each child of
        /// downloadNode, one request at a time. It then raises DownloadGraficheCompleted once, with
        /// one InfoFile per file carrying the owning node's name and IDGraficaDontCare. With three
        /// such nodes, three requests run in sequence and the event carries three entries. With
        /// none, the event fires at once with an empty list and a null sender.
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
                // The handler treats nodiSyncable[0] as the request in flight: it records that
                // node, removes it, then starts the next, so results keep list order. The handler
                // is attached before the first request so no completion is missed, and it is
                // detached after the last one.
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
        /// Each top-level node becomes a category. Its flags come from whether it has marker
        /// children named IsFotoAction, Encrypt and ClipFrasi, and its count comes from
        /// GetNumGrafiche.
        /// </summary>
        public void RefreshData(string firstNode)
        {
            Dictionary<System.Windows.Forms.TreeNode, List<System.Windows.Forms.TreeNode>> dict = App.ListinoGrafiche.GetTreeView(firstNode);
            List<ClipArtCategory> elenco = new List<ClipArtCategory>();
            bool haGrafiche = true;
            foreach (System.Windows.Forms.TreeNode k in dict.Keys)
            {
                // The top-level path is built from k.Text, while the subcategory paths below use
                // k.Name.
                ClipArtCategory c = new ClipArtCategory(k.Name) { CategoryPath = firstNode + NodoManager.Separatore + k.Text };
                c.IsFotoAction = k.Nodes.FindChildByName("IsFotoAction") != null;
                c.IsEncrypt = k.Nodes.FindChildByName("Encrypt") != null;
                c.IsFraseFamosa = k.Nodes.FindChildByName("ClipFrasi") != null;
                c.NumGrafiche = App.ListinoGrafiche.GetNumGrafiche(c.CategoryPath, "");
                foreach (System.Windows.Forms.TreeNode subk in dict[k]) // subcategories
                {
                    // A subnode other than "Modello" is kept only if at least one child has no
                    // direct MascheraDontCare child and no Layout node anywhere beneath it.
                    // Example: child A has a MascheraDontCare child and child B has neither
                    // marker, so B qualifies and the subnode is added.
                    if (subk.Text != "Modello")
                    {
                        haGrafiche = false;
                        foreach (System.Windows.Forms.TreeNode subsubk in subk.Nodes)
                        {
                            if (subsubk.Nodes.Find("MascheraDontCare", false).Length == 0
                                && subsubk.Nodes.Find("Layout", true).Length == 0)
                            {
                                haGrafiche = true;
                                break;
                            }
                        }
                        if (haGrafiche)
                            c.SubCategories.Add(new ClipArtCategory(subk.Name, c) { CategoryPath = firstNode + NodoManager.Separatore + k.Name + NodoManager.Separatore + subk.Name });
                    }
                }
                elenco.Add(c);
            }
            
            elenco = elenco.OrderBy(x => x.CategoryName).ToList();
            // For an encrypted category with subcategories, each subcategory path is marked.
            // Otherwise the category's own path is marked.
            foreach (ClipArtCategory a in elenco.Where(x => x.IsEncrypt == true).ToList())
            {
                if (a.SubCategories.Count > 0)
                {
                    foreach (ClipArtCategory subcat in a.SubCategories.OrderBy(x => x.CategoryName).ToList())
                    {
                        App.ListinoGrafiche.SetEncrypt(subcat.CategoryPath, "");
                    }
                }
                else
                    App.ListinoGrafiche.SetEncrypt(a.CategoryPath, "");
            }

            ObservableCollection<ClipArtCategory> ListOrd = new ObservableCollection<ClipArtCategory>();
            elenco.ForEach(x => ListOrd.Add(x));

            // Assigning through the property raises PropertyChanged. The phrase block below then
            // removes items from this same collection, and bound views see those removals as
            // collection changes.
            CategorieClips = new ObservableCollection<ClipArtCategory>(ListOrd);

            // separo le categorie di frasi ed eliminandole dalle table dalle categorie generiche
            if (categoriesfrasi.Count == 0)
            {
                foreach (ClipArtCategory cat in categories.Where(x => x.IsFraseFamosa == true).OrderBy(x => x.CategoryName).ToList().ToList().OrderBy(x => x.CategoryName).ToList())
                {
                    if (cat.SubCategories.Count > 0)
                    {
                        foreach (ClipArtCategory subcat in cat.SubCategories.OrderBy(x => x.CategoryName).ToList())
                        {
                            subcat.NumGrafiche = App.ListinoGrafiche.GetNumGrafiche(subcat.CategoryPath, "");
                            categoriesfrasi.Add(subcat);
                        }
                    }
                    else
                        categoriesfrasi.Add(cat);
                    categories.Remove(cat);
                }
                // The list is re-sorted by clearing and re-adding because CategorieFrasiClips has
                // no setter to announce a replaced instance.
                var fr = categoriesfrasi.OrderBy(x => x.CategoryName).ToList();
                categoriesfrasi.Clear();
                foreach (ClipArtCategory cat in fr)
                {
                    categoriesfrasi.Add(cat);
                }
            }

        }

        /// <summary>
        /// Clears pending photo loads, then lists the graphics under pathNode newest first by
        /// IDGrafica. Only entries with no layout and a non-null GraficaInfo are kept.
        /// </summary>
        public void SetDataImage(string pathNode, Boolean crypt = false)
        {
            PhotoLoader.Loader.ClearDownload();
            var q = App.ListinoGrafiche.GetListaGrafiche(pathNode, "").Cast<GraficaWithImage>().ToList();
            ObservableCollection<GraficaWithImage> ListOrd = new ObservableCollection<GraficaWithImage>();
            foreach (GraficaWithImage gr in q.OrderByDescending(x => x.IDGrafica).ToList())
            {
                if (!gr.HasLayout && gr.GraficaInfo != null)
                {
                    ListOrd.Add(gr);
                }
            }
            ClipArtImage = ListOrd;
        }

        public ClipArtCategory TryFindCategoryByName(string categoryName)
        {
            return TryFindCategoryByName(null, categoryName);
        }

        /// <summary>
        /// Searches depth-first, checking each category before its subcategories, and returns the
        /// first name match or null.
        /// </summary>
        public ClipArtCategory TryFindCategoryByName(ClipArtCategory parent, string categoryName)
        {
            foreach (ClipArtCategory cat in parent == null ? categories : parent.SubCategories)
            {
                if (cat.CategoryName == categoryName)
                    return cat;
                ClipArtCategory found = TryFindCategoryByName(cat, categoryName);
                if (found != null)
                    return found;
            }
            return null;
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
