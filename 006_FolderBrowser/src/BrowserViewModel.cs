/*
 * Lists the image files of a chosen folder and feeds them to a WPF list in small batches on the
 * dispatcher, then loads each picture's content in further batches. Setting SelectedFolder cancels
 * earlier work, fills the static CurrentFile list through GetFileImage, and schedules
 * NextFileImage. NextFileImage wraps 20 paths per pass into PhotoBrowser items and, once 15 exist
 * or the list ends, starts the FileLoad/NextFileLoad chain that loads 10 items per pass. The
 * constructor builds the root folder tree. CountFoto and EnableSingleSelect turn the selection
 * size and the FolderViewModel limits into status text and a selection switch.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Threading;

using System.Windows.Controls;
using System.DirectoryServices.AccountManagement;


namespace FolderBrowser
{
    public class BrowserViewModel : ViewModelBase
    {
        /// <summary>
        /// Its Dispatcher schedules every NextFileImage pass, so it must be set (the constructor
        /// does this) before SelectedFolder is assigned a real path.
        /// </summary>
        public ListBox FolderListBox;
        

        /// <summary>
        /// Items shown for the current folder; NextFileImage appends to it and FileLoad walks it by
        /// indexfoto.
        /// </summary>
        ObservableCollection<PhotoBrowser> _PhotoCollection = new ObservableCollection<PhotoBrowser>();
        ObservableCollection<PhotoBrowser> _SelectedPhotoCollection = new ObservableCollection<PhotoBrowser>();


        private string _selectedFolder;


        string _Msg = "Cerca le tue foto nelle cartelle del computer";


        private PhotoBrowser _OverPhoto;


        /// <summary>
        /// Static, so it is shared by every instance; NextFileImage sets it to StatoLoad.End when
        /// the listing pass finishes or runs out of paths.
        /// </summary>
        public static StatoLoad Abort
        {
            get;
            set;
        } 


        public PhotoBrowser OverPhoto
        {
            get { return _OverPhoto; }
            set
            {
                _OverPhoto = value;
                OnPropertyChanged("OverPhoto");
            }
        }

        public static UserPrincipal User
        {
            get;
            set;
        }

        public FolderViewModel FirstDirectory { get; set; }

        /// <summary>
        /// Assigning a non-null value starts a new load; "raccolta" and "computer" (any case) are
        /// ignored. The same folder is reloaded only when the collection is empty.
        /// </summary>
        public string SelectedFolder
        {
            get
            {
                return _selectedFolder;
            }
            set
            {
                // Set on every assignment, but cleared only after a path resolves, so it stays
                // true for ignored or invalid values.
                FolderBrowserControl.BloccaThread = true;

                if (value.ToLower() != "raccolta" && value.ToLower() != "computer")
                {
                    if (_selectedFolder != value || PhotoCollection.Count == 0)
                    {
                        
                        // Busy workers are asked to stop and the list is emptied, so no earlier
                        // worker stays tracked for the new folder.
                        foreach(BackgroundWorker bw in FolderBrowserControl.ThreadAttivi)
                        {
                            if(bw.IsBusy)
                            {
                                bw.CancelAsync();
                            }
                        }

                        FolderBrowserControl.ThreadAttivi.Clear();
                        AbilitaFunction = false;
                        _selectedFolder = value;
                        // Making start equal fine makes any NextFileImage pass that is already
                        // queued take its finishing branch instead of adding stale paths.
                        start = fine;
                        PhotoCollection.Clear();

                        string s = "";

                        // GetFullPath throws on malformed paths; the catch turns that into "" so
                        // nothing is loaded and the old collection stays cleared.
                        try
                        {
                            s = System.IO.Path.GetFullPath(_selectedFolder);
                        }
                        catch
                        {
                            s = "";
                        }

                        if (s != "")
                        {
                            GetFileImage(System.IO.Path.GetFullPath(_selectedFolder));

                            // The new range covers every path GetFileImage just collected, e.g. 37
                            // images give start 0 and fine 37.
                            start = 0;
                            fine = CurrentFile.Count;

                            if (FolderBrowserControl.BloccaThread)
                            {
                                FolderBrowserControl.BloccaThread = false;
                            }

                            AbilitaFunction = true;

                            // Only one listing chain should run, so a pass still pending from the
                            // previous folder is aborted before the new one is queued.
                            if (CurrentOperation != null && CurrentOperation.Status != DispatcherOperationStatus.Completed)
                            {
                                CurrentOperation.Abort();
                            }

                            CurrentOperation = FolderListBox.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                new NextImageDelegate(NextFileImage));

                        }
                    }
                }
            }
        }

        public static DispatcherOperation CurrentOperation;

        

        /// <summary>
        /// Index of the next PhotoBrowser whose LoadFoto has not yet been called; reset to 0 when
        /// loading starts.
        /// </summary>
        int indexfoto;
        /// <summary>
        /// Loads up to 10 photos, then queues NextFileLoad if items remain. Each batch ends and
        /// requeues at Background priority, so input and rendering run between batches. With 25
        /// items, passes load 0–9, 10–19 and 20–24.
        /// </summary>
        private void FileLoad()
        {
            if (indexfoto < _PhotoCollection.Count)
            {
                for (int i = 0; i < 10; i++)
                {
                    if (indexfoto >= _PhotoCollection.Count)
                    {
                        break;
                    }
                    _PhotoCollection[indexfoto].LoadFoto(false);
                    indexfoto++;
                }

                if (indexfoto < _PhotoCollection.Count)
                {

                    _PhotoCollection[indexfoto].Dispatcher.BeginInvoke(DispatcherPriority.Background,
                           new NextImageDelegate(NextFileLoad));
                      
                }
            }
        }

        /// <summary>
        /// Second hop of the loading loop: it queues FileLoad again while items remain, and once
        /// every item is loaded it clears the mouse cursor override.
        /// </summary>
        private void NextFileLoad()
        {
            if (indexfoto < _PhotoCollection.Count)
            {
                _PhotoCollection[indexfoto].Dispatcher.BeginInvoke(DispatcherPriority.Background,
                       new NextImageDelegate(FileLoad));
                        
            }
            else
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// start is the next CurrentFile index to wrap and fine the end of the range; start == fine
        /// means listing is done or was cancelled.
        /// </summary>
        int start;
        int fine;

        bool _AbilitaFunction = false;

        
        /// <summary>
        /// Adds up to 20 items per pass and requeues itself through CurrentOperation until the
        /// range is used. With 50 files, passes add 0–19, 20–39 and 40–49. Loading begins when
        /// start reaches 15; if the list ends earlier, loading begins there instead.
        /// </summary>
        private void NextFileImage()
        {
            if (start < fine)
            {
                
                for (int i = 0; i < 20; i++)
                {
                    // Reached when CurrentFile holds fewer paths than fine. The loading chain is
                    // started from 0 only when fewer than 15 were added, because otherwise the
                    // start == 15 step has already started it.
                    if (CurrentFile.Count <= start)
                    {
                        if (start < 15)
                        {
                            indexfoto = 0;
                        }

                        _PhotoCollection[indexfoto].Dispatcher.BeginInvoke(DispatcherPriority.Background,
                            new NextImageDelegate(NextFileLoad));

                        AbilitaFunction = true;
                        Abort = StatoLoad.End;
                        return;
                    }



                    PhotoBrowser foto = new PhotoBrowser()
                    {
                        Loading=false,
                        FullPath = CurrentFile[start],
                        ShowPath = CurrentFile[start]
                    };

                    _PhotoCollection.Add(foto);
                    start++;

                    // Loading starts after the first 15 items, so pictures appear while the rest
                    // of the list is still being built.
                    if (start == 15)
                    {
                        indexfoto = 0;
                        _PhotoCollection[indexfoto].Dispatcher.BeginInvoke(DispatcherPriority.Background,
                            new NextImageDelegate(NextFileLoad));

                    }
                }

                CurrentOperation = FolderListBox.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                    new NextImageDelegate(NextFileImage));
            }
            else
            {
                // Path taken when the range was already used, including after a cancelling reset;
                // any items still unloaded get the loading chain scheduled.
                Abort = StatoLoad.End;
                if (indexfoto < _PhotoCollection.Count)
                {
                    _PhotoCollection[indexfoto].Dispatcher.BeginInvoke(DispatcherPriority.Background,
                        new NextImageDelegate(NextFileLoad));
                }
            }
        }

        public ObservableCollection<FolderViewModel> Folders { get; set; }

       
        /// <summary>
        /// Status text for the selection, with singular and plural wording for one item and for
        /// more.
        /// </summary>
        public string NumFotoSelezionate
        {
            get
            {
                if (_SelectedPhotoCollection.Count == 0)
                    return "Nessuna foto selezionata";
                if (_SelectedPhotoCollection.Count == 1)
                    return "1 foto selezionata";
                return _SelectedPhotoCollection.Count.ToString() + " foto selezionate";
            }
        }

        /// <summary>
        /// Computes selection guidance from the static FolderViewModel limits. Reading it also
        /// writes FolderViewModel.NumFotoCount when NumFotoMultiple is positive. It returns "" when
        /// NumFotoMultiple, NumFotoCount and NumFotoMinCount are all zero or less.
        /// </summary>
        public string CountFoto
        {
            get
            {
                if (FolderViewModel.NumFotoMultiple <= 0 && FolderViewModel.NumFotoCount <= 0 && FolderViewModel.NumFotoMinCount <= 0)
                {
                    return "";
                }
                else
                {
                    int blocchi = 0;
                    if (FolderViewModel.NumFotoMultiple > 0)
                    {
                        // Counts complete blocks over selected plus already inserted photos. With
                        // NumFotoMultiple 4, 5 selected and 2 inserted: 7 / 4 gives 1 block.
                        blocchi = (_SelectedPhotoCollection.Count + FolderViewModel.NumFotoGiaInserite) / FolderViewModel.NumFotoMultiple;

                        int numFoto = blocchi;
                        
                        numFoto = numFoto * FolderViewModel.NumFotoMultiple;

                        // Rounds up to the next multiple, and to one full block when the total is
                        // 0. In the example 7 % 4 is 3, so the target becomes 4 + 4 = 8.
                        if (((_SelectedPhotoCollection.Count + FolderViewModel.NumFotoGiaInserite) % FolderViewModel.NumFotoMultiple !=0) ||
                            numFoto == 0)
                        {
                            
                            numFoto = numFoto + FolderViewModel.NumFotoMultiple;
                        }

                        FolderViewModel.NumFotoCount = numFoto;

                        
                    }

                    // In the example 8 − 5 = 3 > 0, so it shows "1 Blocco completo;  Seleziona
                    // almeno 1 foto", with 1 being 8 − (5 + 2).
                    if (FolderViewModel.NumFotoCount - _SelectedPhotoCollection.Count > 0 || (FolderViewModel.NumFotoMultiple == 0 && FolderViewModel.NumFotoMinCount - _SelectedPhotoCollection.Count > 0))
                    {
                        if (FolderViewModel.NumFotoMultiple != 0)
                        {
                            string bloccototale = "";

                            if (blocchi > 0)
                            {
                                bloccototale = (blocchi == 1) ? "Blocco completo" : "Blocchi completi";
                                bloccototale = blocchi.ToString() + " " + bloccototale + "; ";
                            }

                            return bloccototale + " Seleziona almeno " + (FolderViewModel.NumFotoCount - (_SelectedPhotoCollection.Count + FolderViewModel.NumFotoGiaInserite)).ToString()+ " foto";
                        }
                        else if(FolderViewModel.NumFotoMinCount > 0)
                        {
                            
                            // Used when there are no blocks and a minimum is set. If the minimum
                            // is met, the text shows the room left under NumFotoCount instead.
                            int mancanti= FolderViewModel.NumFotoMinCount - _SelectedPhotoCollection.Count;
                            
                            if(mancanti > 0)
                            {
                                return "Seleziona almeno " + mancanti.ToString();
                            }

                            
                            return "Seleziona max " + (FolderViewModel.NumFotoCount - _SelectedPhotoCollection.Count).ToString() +" foto";
                        }
                        else
                        {
                            return (FolderViewModel.NumFotoCount - _SelectedPhotoCollection.Count).ToString() + " foto necessarie";
                        }
                    }
                    else
                    {
                        // The target is met, so complete blocks are reported when there are any;
                        // otherwise the count is acknowledged.
                        if (blocchi > 0)
                        {
                            string bloccototale="";
                            
                            bloccototale = (blocchi == 1) ? "Blocco completo" : "Blocchi completi";
                            bloccototale = blocchi.ToString() + " " + bloccototale + "; ";

                            return bloccototale;
                        }
                        return "Numero foto ok";
                    }
                }
            }
        }

        /// <summary>
        /// Only ever returns true or false. The feature must be enabled, and when LockNumFotoCount
        /// is set the selection must still be below NumFotoCount.
        /// </summary>
        public bool? EnableSingleSelect
        {
            get
            {
                if (!AbilitaFunction)
                {
                    return false;
                }

                if (!FolderViewModel.LockNumFotoCount)
                {
                    return true;
                }
                if (_SelectedPhotoCollection.Count < FolderViewModel.NumFotoCount)
                {
                    return true;
                }
                return false;
            }
        }

        public bool AbilitaFunction
        {
            get
            {
                return _AbilitaFunction;
            }
            // EnableSingleSelect depends on this flag, so both properties are notified together.
            set
            {
                _AbilitaFunction = value;

                OnPropertyChanged("AbilitaFunction");
                OnPropertyChanged("EnableSingleSelect");

            }
        }

        public ObservableCollection<PhotoBrowser> PhotoCollection
        {
            get
            {
                return _PhotoCollection;
            }
        }

        public ObservableCollection<PhotoBrowser> SelectedPhotoCollection
        {
            get { return _SelectedPhotoCollection; }
            // Replacing the collection raises no change notification; bindings keep the old
            // instance until they re-read it.
            set { _SelectedPhotoCollection = value; }
        }

        public string Msg
        {
            get { return _Msg; }
            set { _Msg = value; OnPropertyChanged("Msg"); }
        }

        /// <summary>
        /// Builds the root entries in order: Desktop, Raccolta, the user profile when User is set,
        /// and Computer. It then loads each entry's subfolders and expands the entries at odd
        /// positions.
        /// </summary>
        public BrowserViewModel(ListBox lb)
        {
            Trace.TraceInformation("01. Inizio creao le tre macro aree Desktop;Raccolta;Computer");

            this.FolderListBox = lb;

            Folders = new ObservableCollection<FolderViewModel>();
            string label = "Desktop";

            
            Folders.Clear();
            Folders.Add(new FolderViewModel()
                {
                    Root = this,
                    FolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                    FolderName = label,
                    FolderIcon = @"/WPFFolderBrowser;component/Images/desktop.ico",
                    FolderListBox = this.FolderListBox
                });

            label = "Raccolta";

            Folders.Add(new FolderViewModel()
            {
                Root = this,
                FolderPath = @"Raccolta",
                FolderName = label,
                FolderIcon = @"/WPFFolderBrowser;component/Images/program_group.ico",
                FolderListBox = this.FolderListBox
            });

            // Reading DisplayName or the profile path can fail; the catch logs the error and the
            // user entry is left out.
            if (User != null)
            {
                try
                {
                    label = User.DisplayName;

                    Folders.Add(new FolderViewModel()
                    {
                        Root = this,
                        FolderPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                        FolderName = label,
                        FolderIcon = @"/WPFFolderBrowser;component/Images/folder_user.ico",
                        FolderListBox = this.FolderListBox
                    });
                }
                catch
                {
                    Trace.TraceError("Non posso caricare la user folder Espando la directory " + label);
                }
            }

            label = "Computer";

            Folders.Add(new FolderViewModel()
            {
                Root = this,
                FolderPath = @"Computer",
                FolderName = label,
                FolderIcon = @"/WPFFolderBrowser;component/Images/my_computer.ico",
                FolderListBox = this.FolderListBox
            });

            int icodice = 0;
            List<FolderViewModel> expandlist = new List<FolderViewModel>();

            // A failed LoadFolders is only logged, so one bad root does not stop the others.
            foreach (FolderViewModel fv in Folders)
            {
                Trace.TraceInformation((icodice + 1).ToString() + ". Carico le directory sotto " + fv.FolderName);
                try
                {
                    fv.LoadFolders();
                }
                catch
                {
                    Trace.TraceError("Errore nel caricamento di: " + fv.FolderName);
                }

                // Odd positions are 1 and 3 with a user entry (Raccolta, Computer) and only 1
                // without it (Raccolta).
                if (icodice % 2 != 0)
                {
                    Trace.TraceInformation((icodice + 1).ToString() + ". Espando la directory " + fv.FolderName);
                    try
                    {
                        expandlist.Add(fv);
                    }
                    catch
                    {
                        Trace.TraceError("Errore nell'espansione di: " + fv.FolderName);
                    }
                }

                icodice++;

            }

            // Expansion is applied after the loop, so setting IsExpanded never overlaps with
            // loading the remaining roots.
            foreach (FolderViewModel fv in expandlist)
                fv.IsExpanded = true;

            // FirstDirectory is selected only if it holds a value at this point; the constructor
            // itself never assigns it.
            if (FirstDirectory != null)
            {
                FirstDirectory.IsSelected = true;
            }
        }

        /// <summary>
        /// Static and shared by all instances: it is replaced by GetFileImage and read by
        /// NextFileImage and SelectedFolder.
        /// </summary>
        public static List<string> CurrentFile = new List<string>();

        /// <summary>
        /// Raises change notices for the derived properties so bindings refresh after the selection
        /// or the limits change.
        /// </summary>
        public void Notifica()
        {
            OnPropertyChanged("NumFotoSelezionate");
            OnPropertyChanged("CountFoto");
            OnPropertyChanged("AbilitaFunction");
            OnPropertyChanged("EnableSingleSelect");
        }
        
        /// <summary>
        /// Counts images directly in a folder, ignoring subfolders, with the same extension rules
        /// as GetFileImage. It returns 0 for excluded, missing, system-flagged or unreadable
        /// folders.
        /// </summary>
        public static int GetNumImage(string path)
        {
            int count = 0;

            
            // Paths under inetpub or Windows on any drive are skipped. Paths under Users count
            // only when they contain the current user name, and that check is case-sensitive.
            path = path.ToLower().Contains(@":\inetpub".ToLower()) ? "" : path;
            path = path.ToLower().Contains(@":\Users".ToLower()) ? (path.Contains(Environment.UserName) ? path : "") : path;
            path = path.ToLower().Contains(@":\Windows".ToLower()) ? "" : path;
            

            if (path != "")
            {
                try
                {
                    DirectoryInfo di = new DirectoryInfo(path);
                    if (di.Exists)
                    {
                        if ((di.Attributes & FileAttributes.System) != FileAttributes.System)
                        {
                            count = Directory.GetFiles(path, "*.bmp").Length;
                            count += Directory.GetFiles(path, "*.png").Length;
                            // A three-letter extension pattern in Directory.GetFiles also matches
                            // longer extensions, so the EndsWith filter keeps .tiff files from
                            // being counted twice.
                            count += Directory.GetFiles(path, "*.tif").Count(f => f.EndsWith(".tif", StringComparison.OrdinalIgnoreCase));
                            count += Directory.GetFiles(path, "*.tiff").Length;
                            count += Directory.GetFiles(path, "*.gif").Length;
                            // In JPEG-only mode the other formats counted above are discarded, and
                            // only the .jpg and .jpeg counts that follow remain.
                            count = (FolderViewModel.OnlyJpeg) ? 0 : count;
                            count += Directory.GetFiles(path, "*.jpg").Length;
                            count += Directory.GetFiles(path, "*.jpeg").Length;
                        }
                    }
                }
                catch
                {
                }
            }

            return count;

        }


        /// <summary>
        /// Rebuilds the static CurrentFile list with the folder's image paths, and with JPEGs only
        /// when OnlyJpeg is set. If an exception occurs, the catch keeps the paths added so far,
        /// unsorted.
        /// </summary>
        private static void GetFileImage(string path)
        {
            CurrentFile = new List<string>();

            DirectoryInfo di = null;
            try
            {
                di = new DirectoryInfo(path);
                if (di.Exists)
                {
                    if ((di.Attributes & FileAttributes.System) != FileAttributes.System)
                    {
                        if (!FolderViewModel.OnlyJpeg)
                        {
                            CurrentFile.AddRange(Directory.GetFiles(path, "*.bmp"));
                            CurrentFile.AddRange(Directory.GetFiles(path, "*.png"));
                            CurrentFile.AddRange(Directory.GetFiles(path, "*.tif").Where(f => f.EndsWith(".tif", StringComparison.OrdinalIgnoreCase)));
                            CurrentFile.AddRange(Directory.GetFiles(path, "*.tiff"));
                            CurrentFile.AddRange(Directory.GetFiles(path, "*.gif"));
                        }
                        CurrentFile.AddRange(Directory.GetFiles(path, "*.jpg"));
                        CurrentFile.AddRange(Directory.GetFiles(path, "*.jpeg"));

                        // Left-padding with '0' to 255 characters makes shorter names sort first,
                        // so numbered names follow numeric order: "2.jpg" gets one more leading
                        // zero than "10.jpg" and sorts before it.
                        CurrentFile = CurrentFile.OrderBy(x => new FileInfo(x).Name.PadLeft(255, '0')).ToList<String>();
                    }

                }
            }
            catch
            {
            }

        }

    }


}
