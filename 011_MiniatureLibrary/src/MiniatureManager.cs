/*
 * Keeps an observable collection of Miniatura thumbnails and fills it either from a zip archive or
 * with blank placeholder pages, one item per dispatcher pass at Background priority. ApriMiniature
 * and CreaMiniatureVuote reset the shared index, numEntries and controllo fields, then queue
 * NextMiniatura or NextMiniaturaVuota. Each of those adds one item, raises ProgressPage, advances
 * index and queues itself again until index passes numEntries. Completion is reported through
 * Caricato with a boxed integer sender: 0 for an empty archive, 1 for a finished load, 2 for a
 * load stopped by an exception, and 3 for finished blank pages. SaveMiniature writes the archive
 * that ApriMiniature and EstraiMiniature read back, with one entry per thumbnail named by its
 * position and an entry comment holding the type and month separated by '~'.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Documents;
using Microsoft.Win32;
using Ionic.Zip;
using System.Windows.Media;
using System.ComponentModel;


namespace MiniatureLibrary
{
    /// <summary>
    /// Pairs a WPF drag event with the position a page had before the drag and the position it
    /// moves to.
    /// </summary>
    public class PageDragEventArgs
    {
        public DragEventArgs Event { get; set; }

        public PageDragEventArgs(DragEventArgs e, int oldIndex, int newIndex)
        {
            this.Event = e;
            CurrentIndex = newIndex;
            OldIndex = oldIndex;
        }
        
        public int CurrentIndex { get; set; }
        public int OldIndex { get; set; }
    }
    /// <summary>
    /// Progress report raised by NextMiniatura and NextMiniaturaVuota after each position they
    /// handle. TotPage receives numEntries, which is the last index rather than the count, so with
    /// 5 items TotPage is 4 and Index runs from 0 to 4, equalling TotPage on the final item.
    /// </summary>
    public class ProgressPageEventArgs
    {
        public ProgressPageEventArgs(int TotPage, int Index)
        {
            this.TotPage = TotPage;
            this.Index = Index;
        }

        public int TotPage { get; set; }
        public int Index { get; set; }
    }

    /// <summary>
    /// Carries the id of a pocket together with the lists of indexes added to it and removed from
    /// it.
    /// </summary>
    public class SyncPoketEventArgs
    {
        public SyncPoketEventArgs(int IdPocket, List<int> IndexAdded, List<int> IndexRemoved)
        {
            this.IdPocket = IdPocket;
            this.IndexAdded = IndexAdded;
            this.IndexRemoved = IndexRemoved;
        }

        public int IdPocket { get; set; }
        public List<int> IndexAdded { get; set; }
        public List<int> IndexRemoved { get; set; }
    }

    /// <summary>
    /// Observable list of thumbnails; the manager's Add and Insert methods give each new Miniatura
    /// this collection as its ParentCollection.
    /// </summary>
    public class MiniatureCollection : ObservableCollection<Miniatura>
    {
        public int AddPage { get; set; }
    }

    public class MiniatureManager : INotifyPropertyChanged
    {
      
        /// <summary>
        /// Raised when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property; in this class only the MaxSize setter
        /// calls it.
        /// </summary>
        protected virtual void NotifyPropertyChanged(String strInfo)
        {
            // Verify that the subscribers to PropertyChanged are
            // non-null.
            if (PropertyChanged != null)
            {
                // Notifies subscribers of the property change.
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }

        private MiniatureCollection _miniature = new MiniatureCollection();
        private double _MaxSize = 200;
        private ZipFile zip;
        /// <summary>
        /// Index of the last entry to load, not the number of entries: the loops run while index
        /// &lt;= numEntries, so -1 means there is nothing to load.
        /// </summary>
        private int numEntries;
        /// <summary>
        /// Position of the next item for NextMiniatura or NextMiniaturaVuota; both loops share this
        /// field along with numEntries and controllo.
        /// </summary>
        private int index;
        /// <summary>
        /// Entry positions that NextMiniatura passes over, filled from the ';'-separated skipID
        /// argument of ApriMiniature.
        /// </summary>
        private List<int> SkipID = new List<int>();
        private Control controllo;
        /// <summary>
        /// Page type for each blank page, expanded from the type list given to CreaMiniatureVuote;
        /// NextMiniaturaVuota reads it by position.
        /// </summary>
        private List<Miniatura.ITipoMiniatura> Types = new List<Miniatura.ITipoMiniatura>();
        /// <summary>
        /// Placeholder element used for blank pages and for archive entries whose bytes cannot be
        /// read.
        /// </summary>
        private FrameworkElement ElementoVuoto;
        private System.Windows.Visibility visIndex = System.Windows.Visibility.Visible;
        /// <summary>
        /// szCanvas sizes the first blank page and szPage sizes every later one.
        /// </summary>
        private System.Windows.Size szCanvas = System.Windows.Size.Empty;
        private System.Windows.Size szPage = System.Windows.Size.Empty;
        private bool sololettura = false;
        

        public delegate void CaricatoDelegate();
        public event EventHandler Caricato;
        public delegate void NextMiniaturaDelegate();
        public delegate void ProgressPageDelegate(ProgressPageEventArgs e);
        public event ProgressPageDelegate ProgressPage;
        /// <summary>
        /// Step trace rebuilt on each NextMiniatura call, recording which branches ran before a
        /// failure.
        /// </summary>
        string cercatrova = "";

        public MiniatureCollection Miniature
        {
            get { return _miniature; }
        }

        /// <summary>
        /// Static, so the value is shared by every manager instance.
        /// </summary>
        private static bool modificabile = true;

        public static ImageBrush SfondoFaceOff { get; set; }

        public static bool Modificabile
        {
            get
            {
                return modificabile;
            }

            set
            {
                modificabile = value;
            }
        }

        

        public Miniatura AddMiniatura(FrameworkElement Elemento, Miniatura.ITipoMiniatura Tipo, Size sz, Visibility visIndex)
        {
            
            // New items start in ModePage.Full with no extra image list.
            Miniatura temp= new Miniatura(Elemento, Tipo , sz , visIndex , ModePage.Full , null);
            temp.ParentCollection = Miniature;
            Miniature.Add(temp);
            Miniature[Miniature.Count - 1].IndexPage = "";
            return temp;
        }

        public double MaxSize
        {
            get { return _MaxSize; }
            set { _MaxSize = value; NotifyPropertyChanged("MaxSize"); }
        }

        public void InsertMiniatura(FrameworkElement Elemento, Miniatura.ITipoMiniatura Tipo, int Index, Size sz)
        {
            // -1 means no page is selected: the user is told and nothing is inserted.
            if (Index == -1)
            {
                MessageBox.Show("Selezionare pagina");
                return;
            }
            // Index 0 is bumped to 1 and large values are clamped to the last position, and the
            // new item goes at Index + 1, so it never lands before position 2. With 5 items, Index
            // 0 inserts at 2 and Index 9 inserts at 5, the end.
            if (Index == 0) Index++;
            if (Index >= Miniature.Count-1) Index = Miniature.Count - 1;
            Miniature.Insert(Index + 1, new Miniatura(Elemento, Tipo, sz,visIndex, ModePage.Full , null) { ParentCollection = this.Miniature });
            // Reassigns IndexPage from the anchor to the end, so the setter runs again on every
            // item whose position shifted.
            for (; Index < Miniature.Count; Index++)
            {
                Miniature[Index].IndexPage = "";
            }
        }

        public Miniatura AddMiniatura(byte[] Byte, Miniatura.ITipoMiniatura Tipo)
        {
            // Builds an item from stored image bytes, using the visIndex last set by ApriMiniature
            // or CreaMiniatureVuote.
            Miniatura temp= new Miniatura(Byte, Tipo,visIndex) { ParentCollection = this.Miniature };
            Miniature.Add(temp);
            Miniature[Miniature.Count - 1].IndexPage = "";
            return temp;
        }

        public void SetMiniatura(int Index, FrameworkElement Elemento, Size sz, string Mese, ModePage ModeDrawPage, List<FrameworkElement> img = null)
        {
            Miniatura current = null;
            // An index outside the collection throws inside the try and makes the method return
            // without any change.
            try 
            { 
                current = this.Miniature[Index];
            }
                catch 
            {
                current = null;
            }

            if (current == null) return;

            // The replacement keeps the old item's type and parent collection but takes the new
            // element, size and draw mode.
            Miniatura m = new Miniatura(Elemento, current.TipoMiniatura, sz, visIndex, ModeDrawPage, img) { ParentCollection = current.ParentCollection };
            
            if (m == null)
            { 
                return;
            }
            
            // Assigning by index replaces the item, so ObservableCollection raises a single
            // Replace notification rather than a remove followed by an add.
            Miniature[Index] = m;

            Miniature[Index].IndexPage = "";
            Miniature[Index].TipoMiniatura = m.TipoMiniatura;
            // An empty Mese leaves the month as the new item's constructor set it, not as the old
            // item had it.
            if (!string.IsNullOrEmpty(Mese))
            {
                Miniature[Index].MeseCalendario = Mese;
            }
            
        }

        public void RemoveMiniatura(int Index)
        {
            if (Index == -1)
            {
                MessageBox.Show("Selezionare pagina");
                return;
            }
            // The first item is never removed.
            if (Index == 0) return;
            Miniature.RemoveAt(Index);
            // Items after the removed one have moved down by one, so their IndexPage is set again.
            for (; Index < Miniature.Count; Index++)
            {
                Miniature[Index].IndexPage = "";
            }
        }

        

        public void ArrangePockets(List<int> indici)
        {
      
        }
        /// <summary>
        /// Saves all thumbnails to a zip file.
        /// </summary>
        public void SaveMiniature(string pahtFile)
        {
            using (ZipFile zip = new ZipFile())
            {
                // Entries are named 0, 1, 2 and so on in collection order; each entry comment
                // stores 'Tipo~Mese', which NextMiniatura and EstraiMiniature split on '~'.
                int i = 0;
                foreach (Miniatura item in Miniature)
                {
                    // A missing image is stored as an empty entry, and the item itself keeps the
                    // empty array afterwards.
                    if (item.ImageByte == null) item.ImageByte = new byte[0];
                    zip.AddEntry(i.ToString(), item.ImageByte);
                    zip.Entries.ToList()[i].CompressionLevel = Ionic.Zlib.CompressionLevel.Level9;
                    zip.Entries.ToList()[i].Comment = item.TipoMiniatura.ToString() + "~" + item.MeseCalendario;
                    i++;
                }
                zip.Save(pahtFile);
            }
        }

        #region Carica Miniature

        public void ApriMiniature(Control controllo, string pahtFile, System.Windows.Visibility visindex,  string skipID = "" , bool sololettura = false)
        {
            // These settings apply to every item NextMiniatura later creates.
            this.visIndex = visindex;
            this.sololettura = sololettura;
            Miniature.Clear();
            SkipID.Clear();
            // A skipID such as "2;5" makes the loader pass over entries 2 and 5; each piece must
            // be numeric, or Convert.ToInt32 throws here, outside the try below.
            if (skipID != "")
            {
                foreach (string item in skipID.Split(';')) 
                { 
                    SkipID.Add(Convert.ToInt32(item)); 
                }
            }
            index = 0;
            try
            {
                zip = ZipFile.Read(pahtFile);
                // numEntries holds the last entry index, so an archive with no entries gives -1.
                numEntries = zip.Entries.Count - 1;
                if (numEntries < 0)
                {
                    zip.Dispose();
                    MessageBox.Show("Durante l'ultimo salvataggio le anteprime hanno avuto un problema");
                    System.Windows.MessageBox.Show("LA TUA COMPOSIZIONE NON HA AVUTO PROBLEMI");
                     System.Windows.MessageBox.Show("Per risolvere il problema scorri le pagine della composizione dalla prima all'ultima");
                    // Sender 0 tells listeners that the archive was empty and nothing was loaded.
                    if (Caricato != null)
                    {
                        Caricato(0, null);
                    }
                    return;
                }
                    
            }
            catch
            {
                if (zip != null) zip.Dispose();
                MessageBox.Show("Errore nel file delle miniature");
                // With numEntries set to 0, the loader queued below still visits position 0 once.
                numEntries = 0;
            }
            this.controllo = controllo;
            // Loading continues asynchronously: this returns before any item is added, and
            // completion is signalled only through Caricato.
            controllo.Dispatcher.BeginInvoke(DispatcherPriority.Background, new MiniatureManager.NextMiniaturaDelegate(NextMiniatura));
        }

        public static List<BitmapImage> EstraiMiniature(string pahtFile)
        {
            // An ID of -1 selects every entry.
            return EstraiMiniature(pahtFile, -1);
        }

        /// <summary>
        /// Loads all the thumbnails into an images collection. 
        /// </summary>
     
        public static List<BitmapImage> EstraiMiniature(string pahtFile , int ID)
        {
            // Any exception is swallowed and the images decoded before it are returned, so a
            // missing or unreadable file gives an empty list.
            List<BitmapImage> res = new List<BitmapImage>();
            try
            {
                using (FileStream filestream = new FileStream(pahtFile, FileMode.Open, FileAccess.Read))
                {
                    filestream.Seek(0, SeekOrigin.Begin);
                    using (ZipFile zip = ZipFile.Read(filestream))
                    {
                        for (int i = 0; i < zip.Entries.Count; i++)
                        {
                            // A negative ID takes all entries; otherwise only the entry at that
                            // position is taken.
                            if (ID < 0 || ID == i)
                            {
                                if (zip.Entries.ToList()[i].Comment != null && zip.Entries.ToList()[i].Comment != "")
                                {
                                    Miniatura.ITipoMiniatura tipo = Miniatura.ITipoMiniatura.Pagina;
                                    string mese = "";
                                    if (zip.Entries.ToList()[i].Comment != "")
                                    {
                                        if (zip.Entries.ToList()[i].Comment.Contains("~"))
                                        {
                                            tipo = (Miniatura.ITipoMiniatura)Enum.Parse(typeof(Miniatura.ITipoMiniatura), zip.Entries.ToList()[i].Comment.Split('~')[0]);
                                            mese = zip.Entries.ToList()[i].Comment.Split('~')[1];
                                        }
                                        else
                                        {
                                            tipo = (Miniatura.ITipoMiniatura)Enum.Parse(typeof(Miniatura.ITipoMiniatura), zip.Entries.ToList()[i].Comment);
                                        }
                                    }
                                }

                                // The entry's bytes are copied into an array sized from the
                                // stream's Length.
                                Stream stream1 = zip.Entries.ToList()[i].OpenReader();
                                byte[] temp = new byte[stream1.Length];
                                stream1.Read(temp, 0, temp.Length);
                                stream1.Close();

                                MemoryStream ms = new System.IO.MemoryStream(temp);
                                BitmapImage img = new BitmapImage();

                                img.BeginInit();
                                img.StreamSource = ms;
                                // OnLoad decodes the bitmap during EndInit, which is why the
                                // memory stream can be closed right after.
                                img.CacheOption = BitmapCacheOption.OnLoad;
                                img.EndInit();

                                res.Add(img);
                                ms.Close();
                            }
                        }
                        zip.Dispose();
                    }

                    filestream.Dispose();
                }
            }
            catch (Exception)
            {
 
            }
            return res;
        }

        /// <summary>
        /// Releases the images of all thumbnails and clears the collection.
        /// </summary>
        public void DisposeMiniature()
        {
            // Image references are dropped before clearing, so they are no longer reachable
            // through the items when the forced collections below run.
            foreach (Miniatura item in Miniature)
            {
                item.Image = null;
                item.ImageByte = null;
            }
            Miniature.Clear();
            // Collecting, then waiting for finalizers, then collecting again also frees objects
            // that only became unreachable once their finalizers ran.
            GC.Collect(10, GCCollectionMode.Forced);
            GC.WaitForPendingFinalizers();
            GC.Collect(10, GCCollectionMode.Forced);
        }

        #endregion

        public void CreaMiniatureVuote(Control controllo, int numMiniature, FrameworkElement ElementoVuoto, string[] types, Size sz, Visibility visindex,
             Size sz2)
        {
            this.visIndex = visindex;
            this.Types = new List<Miniatura.ITipoMiniatura>();
            // sz sizes the first page and sz2 sizes every later page.
            this.szCanvas = sz;
            this.szPage = sz2;
            // Each entry of types is 'count.TypeName', so '2.Pagina' adds Pagina twice. The
            // expanded list must hold at least numMiniature entries, because NextMiniaturaVuota
            // reads Types[index] for index 0 to numMiniature - 1.
            foreach (string item in types)
            {
                string[] val = item.Split('.');
                for (int i = 0; i < Convert.ToInt32(val[0]); i++)
                {
                    Types.Add((Miniatura.ITipoMiniatura)Enum.Parse(typeof(Miniatura.ITipoMiniatura), val[1]));
                }
            }
            this.ElementoVuoto = ElementoVuoto;
            index = 0;
            Miniature.Clear();
            // Set to the last index, so exactly numMiniature pages are created.
            numEntries = numMiniature - 1;
            this.controllo = controllo;
            controllo.Dispatcher.BeginInvoke(DispatcherPriority.Background, new MiniatureManager.NextMiniaturaDelegate(NextMiniaturaVuota));
        } 
        
        public void AddMiniatureVuota(Control controllo, FrameworkElement ElementoVuoto, Size sz
            , Miniatura.ITipoMiniatura Tipo)
        {
            // Adds one blank page immediately, using the current visIndex.
            AddMiniatura(ElementoVuoto, Tipo, sz, visIndex);
        }

        public static Size SizeSafe(double width , double height)
        {
            
            // System.Windows.Size throws on negative dimensions, so negative values are clamped to
            // 0.
            if (width < 0) width = 0;
            if (height < 0) height = 0;
            return new Size(width, height);
        }
        public void NextMiniatura()
        {
            string Mese = "";
            Miniatura.ITipoMiniatura tipo = Miniatura.ITipoMiniatura.None;
            try 
            {
                cercatrova = "ID " + index.ToString() + "<= num " + numEntries.ToString() + Environment.NewLine;
                if (index <= numEntries)
                {
                    {
                        // A skipped position adds no item and raises no progress, but index still
                        // advances below.
                        if (!SkipID.Contains(index))
                        {
                            if (zip != null)
                            {
                                // An entry without a comment becomes PaginaSingola, or Copertina
                                // at position 0. Otherwise the comment is 'Tipo' or 'Tipo~Mese',
                                // and an unknown type name makes Enum.Parse throw, which ends
                                // loading with sender 2.
                                if (zip.Entries.ToList()[index].Comment != null && zip.Entries.ToList()[index].Comment != "")
                                {
                                    cercatrova += "Passo 1 " + Environment.NewLine;
                                    if (zip.Entries.ToList()[index].Comment.Contains("~"))
                                    {
                                        tipo = (Miniatura.ITipoMiniatura)Enum.Parse(typeof(Miniatura.ITipoMiniatura), zip.Entries.ToList()[index].Comment.Split('~')[0]);
                                        Mese = zip.Entries.ToList()[index].Comment.Split('~')[1];
                                    }
                                    else
                                    {
                                        tipo = (Miniatura.ITipoMiniatura)Enum.Parse(typeof(Miniatura.ITipoMiniatura), zip.Entries.ToList()[index].Comment);
                                    }
                                    cercatrova += "Passo 2 " + Environment.NewLine;
                                }
                                else
                                {
                                    cercatrova += "Passo 3 " + Environment.NewLine;
                                    tipo = Miniatura.ITipoMiniatura.PaginaSingola;
                                    if (index == 0) tipo = Miniatura.ITipoMiniatura.Copertina;
                                }

                                byte[] temp;
                                using (Ionic.Crc.CrcCalculatorStream stream1 = zip.Entries.ToList()[index].OpenReader())
                                {
                                    try
                                    {
                                        cercatrova += "Passo 4 " + Environment.NewLine;
                                        // If reading the bytes fails, temp becomes null and the
                                        // placeholder element is used at 800x600 instead.
                                        temp = new byte[stream1.Length];
                                        stream1.Read(temp, 0, temp.Length);
                                        stream1.Close();
                                    }
                                    catch
                                    {
                                        temp = null;
                                        cercatrova += "Passo 5 " + Environment.NewLine;
                                    }
                                }
                                Miniatura m = null;
                                  
                                if (temp != null)
                                {
                                    m = AddMiniatura(temp, tipo);
                                }
                                else
                                {
                                    m = AddMiniatura(ElementoVuoto, tipo,
                                        SizeSafe(800, 600)
                                        , visIndex);
                                }
                                if (m != null)
                                {
                                    m.IsSolaLettura = sololettura;
                                    m.MeseCalendario = Mese;
                                }

                                 cercatrova += "Passo 6 " + Environment.NewLine;
                            }

                            // Progress is raised even when zip is null and no item was added.
                            if (ProgressPage != null)
                            {
                                ProgressPage(new ProgressPageEventArgs(numEntries, index));
                            }
                            cercatrova += "Passo 7 " + Environment.NewLine;
                         
                        }
       
                        index++;
                        // Queuing the next step at Background priority lets the dispatcher render
                        // and handle input between items.
                        controllo.Dispatcher.BeginInvoke(DispatcherPriority.Background, new MiniatureManager.NextMiniaturaDelegate(NextMiniatura));
       
                    }
                }
                else
                {
                    // Past the last index, the archive is released and sender 1 signals a complete
                    // load.
                    cercatrova += "Passo 8 " + Environment.NewLine;
                    if (zip != null)
                        {
                            zip.Dispose();
                        }
                    if (Caricato != null) Caricato(1, null);
                }
            }
            catch
            {
                // Any exception stops the loop, since no next step is queued; sender 2 reports the
                // failure, and items added so far remain.
                cercatrova += "Passo 9 " + Environment.NewLine;
                if (zip != null)
                {
                    zip.Dispose();
                }
                if (Caricato != null) Caricato(2, null);
            }
        }


        public void NextMiniaturaVuota()
        {
     
            if (this.index <= this.numEntries)
            {
                // Only position 0 uses the canvas size; every later page resets szCanvas to szPage
                // before any halving.
                if (this.index > 0) szCanvas = szPage;
                // A FaceOffGriffe page gets half the width, so 800x600 becomes 400x600. The reset
                // above keeps the halving from carrying over to the next page.
                if (Types[this.index] == Miniatura.ITipoMiniatura.FaceOffGriffe) szCanvas = SizeSafe(szCanvas.Width / 2, szCanvas.Height);
              
                AddMiniatura(ElementoVuoto, Types[this.index], szCanvas , visIndex);
                
                if (ProgressPage != null)
                {
                    ProgressPage(new ProgressPageEventArgs(this.numEntries, this.index));
                }

                this.index++;
                this.controllo.Dispatcher.BeginInvoke(DispatcherPriority.Background, new MiniatureManager.NextMiniaturaDelegate(NextMiniaturaVuota));
            }
            else
            {
               
                // Sender 3 tells listeners that blank-page creation finished, as opposed to an
                // archive load.
                if (Caricato != null) Caricato(3, null);
          
            }
        }
    }

    

    /// <summary>
    /// FrontPage and BackPage are aliases of HalfSx and HalfDx, with values 1 and 2; FaceOff is
    /// fixed at 10, leaving 9 unused.
    /// </summary>
    public enum ModePage { Full, HalfSx , HalfDx, Normal, Singola, Single, Pagina, Modifica, Insert, FrontPage = HalfSx, FaceOff = 10, BackPage = HalfDx }

}
