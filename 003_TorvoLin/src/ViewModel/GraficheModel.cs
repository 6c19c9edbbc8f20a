/*
 * Serves as a WPF view model for browsing graphic templates. RefreshData turns the tree from
 * App.ListinoGrafiche.GetTreeView into category collections. SetDataImage turns a chosen category
 * path into the sorted, filtered GraficheImage list. Both replace their collections through
 * setters that raise PropertyChanged, so bindings receive new instances rather than edits. The Get
 * methods load the FaceOff, Pockets, Dediche and CopertinaPro template lists, while PopolaColori
 * and PopolaLayouts append fixed cover colours and placeholder geometry. LoadFromWeb is static: it
 * downloads files one at a time and reports through the static DownloadGraficheCompleted event.
 */
using CommonData;
using CommonData.NodoElements;
using FileTransfer;
using FileTransfer.Download;
using TorvoLin.Manager;
using ImageUtility;
using CalroBex;
using PyInfoData;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;

namespace TorvoLin.ViewModel
{
    public class GraficheModel : INotifyPropertyChanged
    {
        #region CopertineLayout
        
        /// <summary>
        /// Pairs a pack-URI background image with the placeholder boxes drawn over it. SegnaPosti
        /// has no setter, so boxes are added to the list in place.
        /// </summary>
        public class CopLayout {
            public string PathImage { get; set; }



            private List<BoxCopLayout> segnaPosti = new List<BoxCopLayout>();
            public List<BoxCopLayout> SegnaPosti {
                get {
                    return segnaPosti;
                }
            }


            public CopLayout() {

            }
        }
        /// <summary>
        /// One placeholder rectangle in the same coordinate space as the Rect values given to
        /// PopolaLayouts, plus a rotation value that PopolaLayouts sets to 0 or -7.
        /// </summary>
        public class BoxCopLayout {
            public double X { get; set; }
            public double Y { get; set; }
            public double W { get; set; }
            public double H { get; set; }
            public double Angle { get; set; }

            /// <summary>
            /// 0 Normale o Sulla copertina Frontale, 1 su costola
            /// </summary>
            public int Tipo { get; set; }

            public BoxCopLayout() {

            }
        }
        public class CopLayouts : ObservableCollection<CopLayout> {
            public CopLayouts()
            {
                
            }
        }
        /// <summary>
        /// Only PopolaLayouts fills this in the code here, five entries per call and without
        /// clearing, so a second call duplicates every layout.
        /// </summary>
        private CopLayouts layouts = new CopLayouts();
        public CopLayouts Layouts {
            get {
                return layouts;
            }
        }

        public class CopColor {
            public System.Windows.Media.Brush Color { get; set; }
            
            public CopColor() {

            }
        }
        public class CopColors : ObservableCollection<CopColor> {
            public CopColors()
            {

            }
        }
        /// <summary>
        /// Filled by PopolaColori, which appends six brushes per call and never clears first.
        /// </summary>
        private CopColors copcolors = new CopColors();
        public CopColors ColorsCopertine {
            get {
                return copcolors;
            }
        }
        #endregion
        #region Property

        #region Categorie

        /// <summary>
        /// Replaced wholesale by RefreshData. TryFindCategoryByName starts its search from this
        /// field when no parent is given.
        /// </summary>
        private ObservableCollection<GraficheCategory> categories;
        public ObservableCollection<GraficheCategory> Categories
        {
            get { return categories; }
            set { categories = value; RaisePropertyChangedEvent("Categories"); }
        }

        private ObservableCollection<GraficheCategory> categoriesclone;
        public ObservableCollection<GraficheCategory> CategoriesClone
        {
            get { return categoriesclone; }
            set { categoriesclone = value; RaisePropertyChangedEvent("CategoriesClone"); }
        }

        private ObservableCollection<GraficheCategory> categoriecalendariBRIVOBEX;
        public ObservableCollection<GraficheCategory> CategorieCalendariBRIVOBEX
        {
            get { return categoriecalendariBRIVOBEX; }
            set { categoriecalendariBRIVOBEX = value; RaisePropertyChangedEvent("CategorieCalendariBRIVOBEX"); }
        }

        private ObservableCollection<GraficheCategory> categorieagende;
        public ObservableCollection<GraficheCategory> CategorieAgende
        {
            get { return categorieagende; }
            set { categorieagende = value; RaisePropertyChangedEvent("CategorieAgende"); }
        }

        private ObservableCollection<GraficheCategory> categoriecalendari;
        public ObservableCollection<GraficheCategory> CategorieCalendari
        {
            get { return categoriecalendari; }
            set { categoriecalendari = value; RaisePropertyChangedEvent("CategorieCalendari"); }
        }

        private GraficheCategory selectedcategory;
        public GraficheCategory SelectedCategory
        {
            get { return selectedcategory; }
            set { selectedcategory = value; RaisePropertyChangedEvent("SelectedCategory"); }
        }

        /// <summary>
        /// SetDataImage assigns a new collection here on every call instead of editing the old one.
        /// </summary>
        private ObservableCollection<GraficaWithImage> graficheimage;
        public ObservableCollection<GraficaWithImage> GraficheImage
        {
            get { return graficheimage; }
            set { graficheimage = value; RaisePropertyChangedEvent("GraficheImage"); }
        }

        ObservableCollection<GraficaWithImage> graficheimagetop = new ObservableCollection<GraficaWithImage>();
        public ObservableCollection<GraficaWithImage> GraficheImageTop
        {
            get { return graficheimagetop; }
            set { graficheimagetop = value; RaisePropertyChangedEvent("GraficheImageTop"); }
        }

        public ObservableCollection<GraficaWithImage> PhotoFiles = new ObservableCollection<GraficaWithImage>();

        /// <summary>
        /// Static, so every subscriber hears about every LoadFromWeb run. The sender is null when
        /// no node qualified for download.
        /// </summary>
        public static event EventHandler<EventArgsInfoFile> DownloadGraficheCompleted;
        /// <summary>
        /// Queues the GraficaDontCare child of each child node under downloadNode and downloads the
        /// queue sequentially. Each finished file is recorded as an InfoFile whose Name and IDFile
        /// come from the queued node's parent. The event is raised once with the whole list after
        /// the last download.
        /// </summary>
        public static void LoadFromWeb(String downloadNode)
        {
            List<Nodo> nodi = App.ListinoGrafiche.GetChildNodes(downloadNode);
            List<Nodo> nodiSyncable = new List<Nodo>();

            nodi.ForEach(x =>
            {
                // Passing false searches only direct children, and only the first match per child
                // node is queued.
                var findNode = x.Nodes.Find("GraficaDontCare", false);
                if (findNode.Length > 0)
                {
                    nodiSyncable.Add((Nodo)findNode[0]);
                }
            });

            List<InfoFile> LayoutScaricati = new List<InfoFile>();

            if (nodiSyncable.Count > 0)
            {
                NodoValueSinkable toDownload;
                DownloadManager dwn = new DownloadManager();
                // The handler relies on completions arriving in request order: index 0 is the file
                // just finished, so its data is recorded before RemoveAt(0). Issuing the next
                // request from inside the handler keeps exactly one request outstanding at a time.
                dwn.AgganciaEvento((x, e) =>
                {
                    LayoutScaricati.Add(new InfoFile { FullPath = e.DownloadedFile.NomeFile, Name = nodiSyncable[0].Parent.Name, IDFile = ((NodoValueGraficaInfo)nodiSyncable[0].Parent).IDGraficaDontCare });
                    nodiSyncable.RemoveAt(0);
                    if (nodiSyncable.Count > 0)
                    {
                        toDownload = (NodoValueSinkable)nodiSyncable[0];
                        dwn.RequestAsync(toDownload.FileName, (SyncFileType)toDownload.FileType);
                    }
                    else
                    {
                        // The handler is unhooked once the queue is empty, before listeners run,
                        // so it fires no more for this DownloadManager.
                        dwn.DistaccaEvento();
                        if (DownloadGraficheCompleted != null)
                        {
                            DownloadGraficheCompleted(x, new EventArgsInfoFile(LayoutScaricati));
                        }
                    }
                });
                // Starts the chain; every later request is issued by the handler above.
                toDownload = (NodoValueSinkable)nodiSyncable[0];
                dwn.RequestAsync(toDownload.FileName, (SyncFileType)toDownload.FileType);
            }
            else
            {
                // With nothing to download, the event still fires, synchronously and with an empty
                // list, so a caller waiting on it is not left hanging.
                if (DownloadGraficheCompleted != null)
                {
                    DownloadGraficheCompleted(null, new EventArgsInfoFile(LayoutScaricati));
                }
            }
        }
        /// <summary>
        /// In the code shown, only RefreshData writes this, resetting it to false.
        /// </summary>
        public bool IsCalendari { get; set; }

        private List<GraficaWithImage> graficheDediche = new List<GraficaWithImage>();
        public List<GraficaWithImage> GraficheDediche
        {
            get
            {
                return graficheDediche;
            }
        }

        private List<GraficaWithImage> faceOffGrafiche = new List<GraficaWithImage>();
        public List<GraficaWithImage> FaceOffGrafiche
        {
            get
            {
                return faceOffGrafiche;
            }
        }

        /// <summary>
        /// Has no initialiser, so it stays null until GetPocketsGrafiche runs.
        /// </summary>
        public List<GraficaWithImage> PocketsGrafiche
        {
            get;
            set;
        }

        private List<GraficaWithImage> copertinaProGrafiche = new List<GraficaWithImage>();
        public List<GraficaWithImage> CopertinaProGrafiche
        {
            get {
                return copertinaProGrafiche;
            }
        }

        public void PopolaColori() {
            ColorsCopertine.Add(new CopColor() { Color = Brushes.White });
            ColorsCopertine.Add(new CopColor() { Color = Brushes.Black });
            ColorsCopertine.Add(new CopColor() { Color = Brushes.Red });
            ColorsCopertine.Add(new CopColor() { Color = Brushes.Blue });
            ColorsCopertine.Add(new CopColor() { Color = Brushes.Green });
            ColorsCopertine.Add(new CopColor() { Color = Brushes.Pink });
        }

        /// <summary>
        /// Appends five cover layouts. Layout 0 has no box, layout 1 uses areaRossa unchanged, and
        /// layouts 2 to 4 are computed from areaVerde. Each box is attached to Layouts[Count - 1],
        /// so it must come after the Add of its own layout.
        /// </summary>
        public void PopolaLayouts(Rect areaRossa, Rect areaVerde) {
            this.Layouts.Add(new CopLayout() { PathImage = "pack://application:,,,/TorvoLin;component/Images/LaysCopPro/0.png" });
            this.Layouts.Add(new CopLayout() { PathImage = "pack://application:,,,/TorvoLin;component/Images/LaysCopPro/1.png" });
            //copertina frontale
            var r = areaRossa;
            this.Layouts[Layouts.Count - 1].SegnaPosti.Add(new BoxCopLayout() { X = r.X, Y = r.Y, H = r.Height, W = r.Width, Angle = 0, Tipo = 0 });
            // From here on, every box derives from areaVerde.
            r = areaVerde;
            //terza di copertina
            this.Layouts.Add(new CopLayout() { PathImage = "pack://application:,,,/TorvoLin;component/Images/LaysCopPro/2.png" });
            // Width and Height are sizes, so the box is 90% of Width by Height.
            double lW = r.Width * 0.9;
            double lH = r.Height * 0.9;
            // The scale is 0.9·Width divided by the width that GetCorniceEsterna returns for the
            // 90% box at angle -7; the box is then scaled by it and centred. Example: Width 200,
            // Height 100 gives lW 180 and lH 90; if that width is 200, géo is 0.9, the box is 162
            // by 81, and X is r.X + 19.
            double géo = r.Width * 0.9 / ImageGeometry.GetCorniceEsterna(new System.Drawing.SizeF((float)lW, (float)lH), -7).Width;
            this.Layouts[Layouts.Count - 1].SegnaPosti.Add(new BoxCopLayout() { X = r.X + (r.Width - lW * géo) / 2, Y = r.Y + (r.Height - lH * géo) / 2, H = lH * géo, W = lW * géo, Angle = -7, Tipo = 0 });

            //prima di copertina
            this.Layouts.Add(new CopLayout() { PathImage = "pack://application:,,,/TorvoLin;component/Images/LaysCopPro/3.png" });
            //immagine prima di copertina
            this.Layouts[Layouts.Count - 1].SegnaPosti.Add(new BoxCopLayout() { H = r.Height / 2, W = r.Width, X = r.X, Y = r.Y, Angle = 0, Tipo = 0 });

            // This Tipo 1 box is added with provisional X and Y, then repositioned by the next two
            // lines once W and H are known. It is 0.7·Width by 0.2·Height, centred horizontally
            // and centred within the lower half. Example: Width 200, Height 400 gives 140 by 80 at
            // X r.X + 30, Y r.Y + 260.
            this.Layouts[Layouts.Count - 1].SegnaPosti.Add(new BoxCopLayout() { H = r.Height * 0.8 / 4 , W = r.Width * 0.7, X = r.X, Y = r.Y, Angle = 0, Tipo = 1 });
            this.Layouts[Layouts.Count -  1].SegnaPosti[Layouts[Layouts.Count - 1].SegnaPosti.Count - 1].X = r.X + 0.5 * (r.Width - this.Layouts[Layouts.Count - 1].SegnaPosti[Layouts[Layouts.Count - 1].SegnaPosti.Count - 1].W);
            this.Layouts[Layouts.Count - 1].SegnaPosti[Layouts[Layouts.Count - 1].SegnaPosti.Count - 1].Y = r.Y + (r.Height / 2 + (r.Height / 2 - this.Layouts[Layouts.Count - 1].SegnaPosti[Layouts[Layouts.Count - 1].SegnaPosti.Count - 1].H) / 2);

            //quarta di copertina
            this.Layouts.Add(new CopLayout() { PathImage = "pack://application:,,,/TorvoLin;component/Images/LaysCopPro/4.png" });
            // A 0.7·Width by 0.4·Height box centred in the area. Example: Width 200, Height 400
            // gives 140 by 160 at X r.X + 30, Y r.Y + 120.
            this.Layouts[Layouts.Count - 1].SegnaPosti.Add(new BoxCopLayout() { H = r.Height * 0.8 * 0.5, W = r.Width * 0.7, X = r.X + (r.Width - r.Width * 0.7) / 2, Y = r.Y + (r.Height - r.Height * 0.8 * 0.5) / 2, Angle = 0, Tipo = 0 });
        }

        /// <summary>
        /// Loads PerPocket templates only while the list is null. An empty result falls back to
        /// PerFaceOff, and that fallback is retried on every call as long as the list stays empty.
        /// </summary>
        public void GetPocketsGrafiche() {
            if (PocketsGrafiche == null)
            {
                PocketsGrafiche = App.ListinoGrafiche.GetListaGrafiche("Grafiche", "PerPocket").Cast<GraficaWithImage>().ToList();
            }
            if (PocketsGrafiche.Count == 0)
            {
                PocketsGrafiche = App.ListinoGrafiche.GetListaGrafiche("Grafiche", "PerFaceOff").Cast<GraficaWithImage>().ToList();
            }
        }

        /// <summary>
        /// GetFaceOffGrafichePro and GetFaceOffClassico refill this same list, so the last one
        /// called decides its contents. Refilling in place keeps any reference to FaceOffGrafiche
        /// current.
        /// </summary>
        public void GetFaceOffGrafiche()
        {
            FaceOffGrafiche.Clear();
            foreach (GraficaWithImage x in App.ListinoGrafiche.GetListaGrafiche("Grafiche", "PerFaceOff").Cast<GraficaWithImage>().ToList())
            {
                FaceOffGrafiche.Add(x);
            }
        }

        public void GetCopertineProGrafiche()
        {
            CopertinaProGrafiche.Clear();
            // Sorted by descending IDGrafica, so the highest IDs come first.
            foreach (GraficaWithImage x in App.ListinoGrafiche.GetListaGrafiche("Grafiche", "PerCopertinaPro").Cast<GraficaWithImage>().OrderByDescending(x => x.IDGrafica).ToList())
            {
                CopertinaProGrafiche.Add(x);
            }
        }

        public void GetFaceOffGrafichePro()
        {
            FaceOffGrafiche.Clear();
            foreach (GraficaWithImage x in App.ListinoGrafiche.GetListaGrafiche("Grafiche", "PerFaceOffPro").Cast<GraficaWithImage>().ToList())
            {
                FaceOffGrafiche.Add(x);
            }
        }

        public void GetGraficheDediche()
        {
            GraficheDediche.Clear();
            // The path is built with NodoManager.Separatore, and the result is sorted by
            // Nomegrafica.
            foreach (GraficaWithImage x in App.ListinoGrafiche.GetListaGrafiche("ModelsSilver" + NodoManager.Separatore + "DedicheFaceOff", "").Cast<GraficaWithImage>().OrderBy(x => x.Nomegrafica).ToList())
            {
                GraficheDediche.Add(x);
            }
        }

        public void GetFaceOffClassico()
        {
            FaceOffGrafiche.Clear();
            foreach (GraficaWithImage x in App.ListinoGrafiche.GetListaGrafiche("Grafiche", "PerFaceOffClassico").Cast<GraficaWithImage>().ToList())
            {
                FaceOffGrafiche.Add(x);
            }
            // PerFaceOffNewPro entries are appended after the PerFaceOffClassico ones, each group
            // in the order returned.
            foreach (GraficaWithImage x in App.ListinoGrafiche.GetListaGrafiche("Grafiche", "PerFaceOffNewPro").Cast<GraficaWithImage>().ToList())
            {
                FaceOffGrafiche.Add(x);
            }
        }

        /// <summary>
        /// Same content as GetFaceOffClassico, but returned as a new list; FaceOffGrafiche is left
        /// untouched.
        /// </summary>
        public List<GraficaWithImage> GetFaceOffClassicoNew()
        {
            List<GraficaWithImage> ret = App.ListinoGrafiche.GetListaGrafiche("Grafiche", "PerFaceOffClassico").Cast<GraficaWithImage>().ToList();
            ret.AddRange(App.ListinoGrafiche.GetListaGrafiche("Grafiche", "PerFaceOffNewPro").Cast<GraficaWithImage>().ToList());
            return ret;
        }

        /// <summary>
        /// Builds a two-level category tree from the nodes under firstNode, keeping only branches
        /// that have qualifying children. It sorts the tree by name and splits it into the
        /// collections the views bind to. withCalendar, or any command-line argument, keeps the
        /// calendar categories in Categories.
        /// </summary>
        public void RefreshData(String firstNode, Boolean withCalendar)
        {
            IsCalendari = false;
            Dictionary<TreeNode, List<TreeNode>> nodes = App.ListinoGrafiche.GetTreeView(firstNode);
            List<GraficheCategory> parentCat = new List<GraficheCategory>();
            bool hasChild = true;
            foreach (TreeNode key in nodes.Keys)
            {
                
                // A top-level node passes if it is SfondiCalendari or Calendari, or if it has no
                // NoSilver child.
                if (key.Text == "SfondiCalendari" || key.Text == "Calendari" || key.Nodes.FindChildByName("NoSilver") == null)
                {
                    GraficheCategory firstCat = new GraficheCategory(key.Name);
                    firstCat.CategoryPath = firstNode + NodoManager.Separatore + key.Text;
                    foreach (TreeNode node in nodes[key])
                    {
                        // Modello nodes never become subcategories.
                        if (node.Text != "Modello")
                        {
                            if (key.Text == "SfondiCalendari" || key.Text == "Calendari" || key.Nodes.FindChildByName("NoSilver") == null)
                            {
                                // A node becomes a subcategory only if at least one of its
                                // subnodes has no direct MascheraDontCare child and either has no
                                // Layout node at any depth or belongs to Calendari. A node with no
                                // subnodes leaves hasChild false and is skipped.
                                hasChild = false;
                                foreach (TreeNode subnode in node.Nodes)
                                {
                                    if (subnode.Nodes.Find("MascheraDontCare", false).Length == 0)
                                    {
                                        if (subnode.Nodes.Find("Layout", true).Length == 0 || firstCat.CategoryName == "Calendari")
                                        {
                                            hasChild = true;
                                            break;
                                        }
                                    }
                                }
                                if (hasChild)
                                {
                                    firstCat.SubCategories.Add(new GraficheCategory(node.Name, firstCat) { CategoryPath = firstNode + NodoManager.Separatore + key.Name + NodoManager.Separatore + node.Name });
                                }

                            }
                        }
                    }
                    // Categories that gained no subcategory are dropped entirely.
                    if (firstCat.SubCategories.Count > 0)
                    {
                        parentCat.Add(firstCat);
                    }
                }
            }

            // Sorted by CategoryName. Every collection built below shares these same
            // GraficheCategory objects.
            parentCat = parentCat.OrderBy(x => x.CategoryName).ToList();
            ObservableCollection<GraficheCategory> ListOrd = new ObservableCollection<GraficheCategory>();
            parentCat.ForEach(x => { ListOrd.Add(x); });
            if (App.Args.Length == 0 && withCalendar == false)
            {
                Categories = new ObservableCollection<GraficheCategory>(ListOrd.Where(x => x.CategoryName != "SfondiCalendari" && x.CategoryName != "Calendari"));
            }
            else { 
                Categories = new ObservableCollection<GraficheCategory>(ListOrd);
            }
            // The sentinel path x:novita is what SetDataImage recognises as the Novità view.
            Categories.Insert(0, new GraficheCategory("Novità") { CategoryPath = "x:novita" });
            // Built from ListOrd, so it lacks the Novità entry and keeps SfondiCalendari even when
            // Categories drops it.
            CategoriesClone = new ObservableCollection<GraficheCategory>(ListOrd.Where(x => x.CategoryName != "Calendari"));

            CategorieCalendari = new ObservableCollection<GraficheCategory>(ListOrd.Where(x => x.CategoryName == "SfondiCalendari"));
            if (CategorieCalendari.Count > 0)
            {
                // This inserts into a shared object, so the x:novitaCal entry also shows under
                // SfondiCalendari wherever that category appears in Categories or CategoriesClone.
                CategorieCalendari[0].SubCategories.Insert(0, new GraficheCategory("Novità") { CategoryPath = "x:novitaCal" });
            }

            CategorieCalendariBRIVOBEX = new ObservableCollection<GraficheCategory>(ListOrd.Where(x => x.CategoryName == "Calendari"));
            CategorieAgende = new ObservableCollection<GraficheCategory>(ListOrd.Where(x => x.CategoryName == "Agende"));
        }

        /// <summary>
        /// Maps the sentinel paths to real ones and loads the templates under the path. For
        /// SfondiCalendari and the Novità view, it samples a random subset of the highest IDs. The
        /// result is sorted by name, layout JPG entries are removed, and GraficheImage is replaced.
        /// </summary>
        public void SetDataImage(String pathNode)
        {

            PhotoLoader.Loader.ClearDownload();

            Boolean novita = false;
            // Novità reads from the whole Grafiche root and filters on the Novita flag further
            // down.
            if (pathNode == "x:novita")
            {
                novita = true;
                pathNode = "Grafiche";
            }
            if (pathNode == "x:novitaCal" && pathNode != "Graficheæ" + "SfondiCalendari")
            {
                pathNode = "Graficheæ" + "SfondiCalendari";
            }

            List<GraficaWithImage> graficheImage = App.ListinoGrafiche.GetListaGrafiche(pathNode).Cast<GraficaWithImage>().ToList();

            if (pathNode == "Graficheæ" + "SfondiCalendari")
            {
                // The sample is up to 25 distinct entries drawn at random from the 150 highest
                // IDs. With 10 entries, all 10 are taken; with none, the loop never runs.
                List<GraficaWithImage> graficheImageSorted = graficheImage.OrderByDescending(x => x.IDGrafica).Take(150).ToList();
                List<GraficaWithImage> graficheImageTmp = new List<GraficaWithImage>();
                Random rand = new Random();
                // The loop ends once the sample holds min(count, 25) entries; a draw that is
                // already present is simply retried.
                while (graficheImageTmp.Count < Math.Min(graficheImageSorted.Count, 25))
                {
                    GraficaWithImage graf = graficheImageSorted[rand.Next(graficheImageSorted.Count)];
                    if (!graficheImageTmp.Contains(graf))
                    {
                        graficheImageTmp.Add(graf);
                    }
                }
                graficheImage = graficheImageTmp;
            }
            else
            {
                // BRIVOBEX templates are merged in by swapping the path's root; the novelty view does
                // not get them.
                if (App.IsBrivobex && !novita)
                {
                    foreach (GraficaWithImage gr in App.ListinoGrafiche.GetListaGrafiche(pathNode.Replace("Graficheæ", "GraficheSCLæ"), ""))
                    {
                        graficheImage.Add(gr);
                    }
                }

                if (novita)
                {
                    // Only entries with Novita set are considered: the 100 highest IDs, sampled
                    // down to at most 15 distinct ones.
                    List<GraficaWithImage> graficheImageSorted = graficheImage.Where(x => x.Novita).OrderByDescending(x => x.IDGrafica).Take(100).ToList();
                    List<GraficaWithImage> graficheImageTmp = new List<GraficaWithImage>();
                    Random rand = new Random();
                    while (graficheImageTmp.Count < Math.Min(graficheImageSorted.Count, 15))
                    {
                        GraficaWithImage graf = graficheImageSorted[rand.Next(graficheImageSorted.Count)];
                        if (!graficheImageTmp.Contains(graf))
                        {
                            graficheImageTmp.Add(graf);
                        }
                    }
                    graficheImage = graficheImageTmp;
                }
            }

            ObservableCollection<GraficaWithImage> GraticheOrdered = new ObservableCollection<GraficaWithImage>();
            foreach (GraficaWithImage g in graficheImage.OrderBy(x => x.Nomegrafica).ToList())
            {
                // An entry is dropped only when it has a layout and its file name contains .jpg.
                // For example, a HasLayout entry named a.png is kept, and one named a.jpg is not.
                if (g.HasLayout == false || !g.GraficaInfo.NomeFile.ToString().Contains(".jpg"))
                {
                    GraticheOrdered.Add(g);
                }
            }
            GraficheImage = GraticheOrdered;
        }


        #endregion

        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The names passed in must match the property names exactly, or bindings will not refresh.
        /// </summary>
        void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public GraficheCategory TryFindCategoryByName(string categoryName) {
            return TryFindCategoryByName(null, categoryName);
        }
        /// <summary>
        /// A depth-first, pre-order search that returns the first category whose name matches, or
        /// null if none does. With a null parent it reads the categories field, so RefreshData must
        /// have run first or the foreach meets a null collection.
        /// </summary>
        public GraficheCategory TryFindCategoryByName(GraficheCategory parent,string categoryName) {
            foreach (GraficheCategory gc in parent == null ? categories : parent.SubCategories) {
                if (gc.CategoryName == categoryName) {
                    return gc;
                }
                else {
                    GraficheCategory child = TryFindCategoryByName(gc,categoryName);
                    if (child != null) {
                        return child;
                    }
                }
            }
            return null;
        }
    }
}
