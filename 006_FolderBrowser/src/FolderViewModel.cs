/*
 * Builds a tree of folder nodes for display. Each FolderViewModel stands for a drive, a user
 * library folder or a disk directory, and holds its children in an observable collection. A top
 * node is filled once by LoadFolders(int). A node whose path is COMPUTER gets one child per ready
 * drive, one whose path is RACCOLTA gets the user's picture, document, music and video folders,
 * and any other node gets its subfolders two levels deep. Later, setting IsExpanded makes
 * ReadDirectoryTree rebuild the children from disk and seed each of them with at most one
 * grandchild, and setting IsSelected reports the path to the shared BrowserViewModel. Image counts
 * come from BrowserViewModel.GetNumImage, and paths containing a dollar sign go into the shared
 * FolderBrowserDialog.NotAccessDirectory list and are skipped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Controls;

namespace FolderBrowser
{
    /// <summary>
    /// One node of the tree. Constructing a node reads nothing from disk. Children come from
    /// LoadFolders, LoadFolders(int) or expansion, and every child copies Root and FolderListBox
    /// from the node that creates it.
    /// </summary>
    public class FolderViewModel : ViewModelBase
    {
        #region Fields

        private bool _isSelected;
        private bool _isExpanded;
        /// <summary>
        /// Holds a pack URI. IsExpanded looks for the text _folder in it to decide whether to swap
        /// between the open and closed folder icons, so drive and library icons such as image2.ico
        /// or shell32_9.ico are never replaced.
        /// </summary>
        private string _folderIcon;

        /// <summary>
        /// Passed unchanged into every child created in this class, so all nodes built from one top
        /// node share the same ListBox reference.
        /// </summary>
        public ListBox FolderListBox;
        /// <summary>
        /// Kept as text because callers assign the result of GetNumImage(...).ToString(); the
        /// ImageCount getter turns it into the display suffix.
        /// </summary>
        private string _imageCount = "";
        /// <summary>
        /// Starts true. ReadDirectoryTree clears it before listing and sets it again once the first
        /// level is built, and the seed children created there are initialised with it false.
        /// </summary>
        bool loaded = true;

        #endregion // Fields

        #region Properties

        /// <summary>
        /// The BrowserViewModel shared by the whole tree; each child copies its parent's value.
        /// IsSelected and the RACCOLTA branch of LoadFolders() dereference it, so it must be set
        /// before either runs.
        /// </summary>
        public BrowserViewModel Root { get; set; }
                
        #region stopbusta
        /// <summary>
        /// Static, so one switch is shared by every node. Only LoadFolders(int) reads it, to gate
        /// its numbered progress traces; the static settings that follow are likewise shared by all
        /// instances.
        /// </summary>
        public static bool DEBUG
        {
            get;
            set; 
        }
        public static int NumFotoCount
        {
            get;
            set;
        }
        public static int NumFotoMinCount
        {
            get;
            set;
        }
        public static int NumFotoMultiple
        {
            get;
            set;
        }
        public static int NumFotoGiaInserite
        {
            get;
            set;
        }
        public static bool OnlyJpeg
        {
            get;
            set;
        }
        public static bool LockNumFotoCount
        {
            get;
            set;
        }
        #endregion
        public bool Loaded
        {
            get
            {
                return loaded;
            }
            set
            {
                loaded = value;
            }
        }
        public string FolderIcon
        {
            get { return _folderIcon; }
            set
            {
                _folderIcon = value;
                OnPropertyChanged("FolderIcon");
            }
        }

        public string FolderName { get; set; }

        /// <summary>
        /// Example: set to "12" and the getter returns " {12}", ready to append after a folder
        /// name. Both "" and "0" give an empty string, so a folder with no images shows no braces.
        /// </summary>
        public string ImageCount
        {
            get
            {
                if (_imageCount != "" && _imageCount != "0")
                {
                    return " {" + _imageCount + "}";
                }
                return "";
            }
            set
            {
                _imageCount = value;
                OnPropertyChanged("ImageCount");
            }
        }

        public string FolderPath { get; set; }

        public ObservableCollection<FolderViewModel> Folders { get; set; }
                
        /// <summary>
        /// Setting true stores FolderPath in Root.SelectedFolder and opens the node if it is
        /// closed, which reads its children from disk through IsExpanded. Setting false only stores
        /// the flag and raises no change notification.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                if (_isSelected)
                {
                    Root.SelectedFolder = FolderPath;
                    if (!IsExpanded)
                    {
                        IsExpanded = true;
                    }
                    OnPropertyChanged("IsSelected");
                }
            }
        }
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                try
                {
                    // A set with the value already held does nothing, so the disk is read only
                    // when the state actually changes.
                    if (_isExpanded != value)
                    {
                        // The flag is stored before the disk read. If ReadDirectoryTree throws,
                        // the node still counts as expanded, and collapsing and reopening it tries
                        // the read again.
                        _isExpanded = value;
                        // Only nodes showing one of the folder icons switch between open and
                        // closed. Drives and library entries keep their own icon but still load
                        // their children when opened.
                        if (FolderIcon.Contains("_folder"))
                        {
                            if (_isExpanded)
                            {
                                FolderIcon = "/WPFFolderBrowser;component/Images/open_folder.ico";
                                ReadDirectoryTree(this);
                            }
                            else
                            {
                                FolderIcon = "/WPFFolderBrowser;component/Images/closed_folder.ico";
                            }
                        }
                        else
                        {
                            if (_isExpanded)
                            {
                                ReadDirectoryTree(this);
                            }
                        }
                        OnPropertyChanged("IsExpanded");
                    }
                }
                catch (Exception e)
                {
                    // Any failure is traced and swallowed here, including an access error from
                    // ReadDirectoryTree or a null FolderIcon. The IsExpanded change notification
                    // is then not raised.
                    Trace.TraceError("Errore IsExpanded: " + Environment.NewLine + e.Message + Environment.NewLine + e.StackTrace);
                }
            }
        }

        #endregion // Properties

        #region Constructors

        /// <summary>
        /// Folders is created here so that the object initialisers elsewhere in this class can add
        /// children to a new node straight away.
        /// </summary>
        public FolderViewModel()
        {
            Folders = new ObservableCollection<FolderViewModel>();
        }

        #endregion // Constructors
        #region Init Form
        /// <summary>
        /// Turns a folder name or path into the label shown for it, giving Italian names to a few
        /// well-known folders.
        /// </summary>
        private string TraduciNome(string nome)
        {
            try
            {
                // The whole input is lower-cased and compared with the sample pictures folder
                // under the common pictures path. Any exception here, including the one from a
                // null name, also returns the Italian label.
                if (nome.ToLower() == Path.Combine(Environment.GetFolderPath(System.
                    Environment.SpecialFolder.CommonPictures), "sample pictures").ToLower())
                {
                    return "Immagini campione";
                }
            }
            catch
            {
                return "Immagini campione";
            }
            // These checks compare the whole input as well, so they match only when a bare folder
            // name is passed, as ReadDirectoryTree and the RACCOLTA branch of LoadFolders(int) do.
            // Example: Pictures becomes Immagini, while C:\Data\Pictures falls through to the last
            // line.
            if (nome.ToLower() == "pictures")
            {
                return "Immagini";
            }
            if (nome.ToLower() == "documents")
            {
                return "Documenti";
            }
            if (nome.ToLower() == "videos")
            {
                return "Video";
            }
            if (nome.ToLower() == "music")
            {
                return "Musica";
            }

            // Path.GetFileName keeps only the last segment, so C:\Data\Photos comes back as Photos
            // and a bare name comes back unchanged.
            return Path.GetFileName(nome);
        }
        /// <summary>
        /// Checks the folder's access rules for Read. It returns true only when at least one rule
        /// allows full Read and no rule denies it.
        /// </summary>
        public static bool CanRead(string path)
        {
            bool reval = false;
            bool inheritedDeny = false;
            // Directory.GetAccessControl throws for a folder that does not exist or whose security
            // cannot be read, and nothing in this method catches that.
            DirectorySecurity security = Directory.GetAccessControl(path);
            if (security == null)
            {
                return false;
            }
            // Returns both explicit and inherited rules, with identities given as
            // SecurityIdentifier values.
            AuthorizationRuleCollection rules =
                            security.GetAccessRules(true, true, typeof(System.Security.Principal.SecurityIdentifier));
            if (rules == null)
            {
                return false;
            }

            foreach (FileSystemAccessRule rule in rules)
            {
                // Rules that do not carry every Read bit are skipped, so a rule that grants or
                // denies only part of Read has no effect on the result.
                if ((FileSystemRights.Read & rule.FileSystemRights) != FileSystemRights.Read)
                {
                    continue;

                }

                if (rule.AccessControlType == AccessControlType.Allow)
                {
                    reval = true;
                }
                else if (rule.AccessControlType == AccessControlType.Deny)
                {
                    inheritedDeny = true;
                }
            }
            // Rules are not filtered by the current user's identity, so a deny for any account
            // outweighs all allows. Example: Allow Read plus Deny Read gives false, Allow Read
            // alone gives true, and no matching rule gives false.
            return reval && !inheritedDeny;
        }
        /// <summary>
        /// Se l'oggetto non è certificato <see cref="Loaded"/> == false 
        /// Legge il primo livello dell'albero delle directory basandosi su file fisici presenti nel system
        /// poi posa il primo livello successivo verificando l'attuale validità delle nomenclature fisiche
        /// </summary>
        private void ReadDirectoryTree(FolderViewModel Folder)
        {
            // Always passes true as the second argument; IsExpanded, which passes the node itself,
            // is the only caller shown.
            ReadDirectoryTree(Folder, true);
        }
        /// <summary>
        /// Rebuilds Folder's first level from disk, then gives each new child at most one child of
        /// its own.
        /// </summary>
        private void ReadDirectoryTree(FolderViewModel Folder, bool recorsive)
        {
            // Because Loaded is cleared just before the test, the listing below runs on every
            // call, and Loaded is true again once it completes.
            Loaded = false;
            if (!Loaded)
            {
                // This call is outside any try. An access error on the folder itself escapes to
                // IsExpanded before the clear, so the children already shown stay in place.
                DirectoryInfo[] dirs = new DirectoryInfo(Folder.FolderPath).GetDirectories();
                // Clearing first makes each expansion replace the list rather than append to it.
                Folder.Folders.Clear();
                foreach (var directory in dirs)
                {
                    // The test uses exact equality on the attribute set, so only folders whose
                    // attributes are exactly System|Hidden|Directory, or that plus
                    // ReparsePoint|NotContentIndexed, are hidden. Example: a folder marked
                    // System|Hidden|Directory|Archive is still listed.
                    if (directory.Attributes != (FileAttributes.System | FileAttributes.Hidden | FileAttributes.Directory) &&
                        directory.Attributes != (FileAttributes.System | FileAttributes.Hidden | FileAttributes.Directory | FileAttributes.ReparsePoint | FileAttributes.NotContentIndexed))

                    {
                        // The child is added to this node's Folders, which for the
                        // ReadDirectoryTree(this) call is the list just cleared. GetNumImage runs
                        // once for every child, so opening a large folder costs one image count
                        // per subfolder.
                        Folders.Add(new FolderViewModel
                        {
                            Root = Folder.Root,
                            FolderName = TraduciNome(directory.Name),
                            ImageCount = BrowserViewModel.GetNumImage(directory.FullName).ToString(),
                            FolderPath = directory.FullName,
                            FolderIcon = "/WPFFolderBrowser;component/Images/closed_folder.ico",
                            FolderListBox = Folder.FolderListBox
                        });
                    }
                }
                Loaded = true;
            }

            // Second pass over the children just built: each one is given a seed child so it can
            // be told apart from a folder with no subfolders.
            foreach (var item in Folder.Folders)
            {
                // An access error on one child is swallowed, leaving that child with no seed, and
                // the loop moves on to the next child.
                try
                {
                    foreach (var directory in new DirectoryInfo(item.FolderPath).GetDirectories())
                    {
                        if (directory.Attributes != (FileAttributes.System | FileAttributes.Hidden | FileAttributes.Directory) &&
                            directory.Attributes != (FileAttributes.System | FileAttributes.Hidden | FileAttributes.Directory | FileAttributes.ReparsePoint | FileAttributes.NotContentIndexed))

                        {
                            // The seed is a full node with its own image count and is marked as
                            // not loaded.
                            item.Folders.Add(new FolderViewModel
                            {
                                Loaded = false,
                                Root = item.Root,
                                FolderName = TraduciNome(directory.Name),
                                ImageCount = BrowserViewModel.GetNumImage(directory.FullName).ToString(),
                                FolderPath = directory.FullName,
                                FolderIcon = "/WPFFolderBrowser;component/Images/closed_folder.ico",
                                FolderListBox = Folder.FolderListBox
                            });
                            // Stops after the first qualifying subfolder. The child's full list is
                            // built only when that child is itself expanded, which clears this
                            // seed.
                            break;
                        }

                    }
                }
                catch (UnauthorizedAccessException)
                {

                }


            }


        }
        #endregion
        /// <summary>
        /// Fills this node's children. The two special names add drives or library folders first,
        /// and every node then appends its own readable subfolders.
        /// </summary>
        public void LoadFolders()
        {
            // The name test is case-insensitive, so Computer and COMPUTER both take this branch.
            if (FolderName.ToLower() == "computer")
            {
                Trace.TraceInformation("10. Carico il blocco computer");
                DriveInfo[] dinfos = null;
                try
                {
                    // If GetDrives fails, dinfos stays null and the loop below throws, which lands
                    // in the second catch and is traced.
                    dinfos = DriveInfo.GetDrives();
                }
                catch
                {
                    Trace.TraceError("Errore non riesco a leggere i dischi del computer");
                }
                try
                {
                    Trace.TraceInformation("11. Leggo i dischi");
                    // The try wraps the whole loop, so an exception on one drive ends it for every
                    // drive after it. One source is GetDirectories on a drive root that cannot be
                    // listed.
                    foreach (DriveInfo drive in dinfos)
                    {
                        if (drive.IsReady)
                        {
                            string volumelabel = drive.VolumeLabel;
                            // A drive with no label is shown by its name without the trailing
                            // backslash; example: C:\ becomes C:.
                            if (volumelabel == "")
                            {
                                volumelabel = drive.Name.TrimEnd('\\');
                            }
                            Trace.TraceInformation("--- Disco " + volumelabel);
                            Folders.Add(new FolderViewModel
                            {
                                Root = Root,
                                FolderName = volumelabel,
                                ImageCount = BrowserViewModel.GetNumImage(drive.RootDirectory.FullName).ToString(),
                                FolderPath = drive.RootDirectory.FullName,
                                FolderIcon = getIcoFromDrive(drive),
                                FolderListBox = FolderListBox
                            });
                            // The first subdirectory of the drive becomes a seed child. Its count
                            // is "0", so its name shows no braces.
                            var dir = new DirectoryInfo(Folders[Folders.Count - 1].FolderPath).GetDirectories();
                            if (dir.Length > 0)
                            {
                                Folders[Folders.Count - 1].Folders.Add(new FolderViewModel
                                {
                                    Root = Folders[Folders.Count - 1].Root,
                                    FolderName = TraduciNome(dir[0].Name),
                                    ImageCount = "0",
                                    FolderPath = dir[0].FullName,
                                    FolderIcon = "/WPFFolderBrowser;component/Images/closed_folder.ico",
                                    FolderListBox = FolderListBox
                                });
                            }
                        }
                    }
                }
                catch
                {
                    Trace.TraceError("Errore non riesco ad aggiungere i dischi alla voce computer");
                }
            }

            // Adds the five library folders; only the last of them is protected by its own try.
            if (FolderName.ToLower() == "raccolta")
            {
                Trace.TraceInformation("12. Carico il blocco raccolta");
                Folders.Add(new FolderViewModel
                {
                    Root = Root,
                    FolderName = "Immagini",
                    ImageCount = BrowserViewModel.GetNumImage(Path.GetFullPath(Environment.GetFolderPath(System.
                        Environment.SpecialFolder.MyPictures))).ToString(),
                    FolderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures),
                    FolderIcon = "/WPFFolderBrowser;component/Images/image2.ico",
                    FolderListBox = FolderListBox
                });
                // The Pictures node just added becomes Root.FirstDirectory, so Root must be set
                // before this call.
                Root.FirstDirectory = Folders[Folders.Count - 1];

                Folders.Add(new FolderViewModel
                {
                    Root = Root,
                    FolderName = "Documenti",
                    ImageCount = BrowserViewModel.GetNumImage(Path.GetFullPath(Environment.GetFolderPath(System.
                        Environment.SpecialFolder.Personal))).ToString(),
                    FolderPath = Environment.GetFolderPath(System.
                        Environment.SpecialFolder.Personal),
                    FolderIcon = "/WPFFolderBrowser;component/Images/doc.ico",
                    FolderListBox = FolderListBox
                });

                Folders.Add(new FolderViewModel
                {
                    Root = Root,
                    FolderName = "Musica",
                    ImageCount = BrowserViewModel.GetNumImage(Path.GetFullPath(Environment.GetFolderPath(System.
                        Environment.SpecialFolder.MyMusic))).ToString(),
                    FolderPath = Environment.GetFolderPath(System.
                        Environment.SpecialFolder.MyMusic),
                    FolderIcon = "/WPFFolderBrowser;component/Images/the_music_icon.ico",
                    FolderListBox = FolderListBox
                });

                Folders.Add(new FolderViewModel
                {
                    Root = Root,
                    FolderName = "Video",
                    ImageCount = BrowserViewModel.GetNumImage(Path.GetFullPath(Environment.GetFolderPath(System.
                        Environment.SpecialFolder.MyVideos))).ToString(),
                    FolderPath = Environment.GetFolderPath(System.
                        Environment.SpecialFolder.MyVideos),
                    FolderIcon = "/WPFFolderBrowser;component/Images/video.ico",
                    FolderListBox = FolderListBox
                });


                Trace.TraceInformation("13. Carico il blocco Immagini Campione");
                // A failure while adding the common pictures entry is traced, and the four entries
                // already added stay.
                try
                {
                    Folders.Add(new FolderViewModel
                    {
                        Root = Root,
                        FolderName = "Immagini Campione",
                        ImageCount = BrowserViewModel.GetNumImage(Path.GetFullPath(Environment.GetFolderPath(System.
                            Environment.SpecialFolder.CommonPictures))).ToString(),
                        FolderPath = Environment.GetFolderPath(System.
                            Environment.SpecialFolder.CommonPictures),
                        FolderIcon = "/WPFFolderBrowser;component/Images/image2.ico",
                        FolderListBox = FolderListBox
                    });

                }
                catch
                {
                    Trace.TraceError("Errore non riesco a caricare le immagini campione");
                }
            }

            // This part runs for every node, the two special ones included. It appends to Folders
            // without clearing, so calling it twice on one node lists its children twice.
            Trace.TraceInformation("14. Creo il secondo livello per " + FolderName);

            // A node whose FolderPath is not an existing directory stops here, keeping any special
            // children added above.
            if (!Directory.Exists(FolderPath))
            {
                return;
            }
            foreach (var dir in Directory.GetDirectories(FolderPath).ToList())
            {
                try
                {
                    // Any path containing a dollar sign is added once to the static
                    // NotAccessDirectory list and then skipped. Example: C:\$Recycle.Bin. The list
                    // is shared by all nodes and only grows.
                    if (dir.Contains("$") && !FolderBrowserDialog.NotAccessDirectory.Contains(dir))
                    {
                        FolderBrowserDialog.NotAccessDirectory.Add(dir);
                    }
                    if (FolderBrowserDialog.NotAccessDirectory.Contains(dir))
                    {
                        continue;
                    }
                    int c = 0;
                    DirectoryInfo di = new DirectoryInfo(dir);
                    if (!di.Exists)
                    {
                        continue;
                    }
                    // If counting images or listing the folder's subfolders throws, for example on
                    // a folder whose contents cannot be read, that folder is left out.
                    try
                    {
                        c = BrowserViewModel.GetNumImage(Path.GetFullPath(dir));
                        int nd = di.GetDirectories().Length;
                    }
                    catch
                    {
                        continue;
                    }
                    // TraduciNome gets the full path here, so only its last-segment rule applies
                    // and the name is never translated.
                    Folders.Add(new FolderViewModel
                    {
                        Root = Root,
                        FolderName = TraduciNome(dir),
                        ImageCount = c.ToString(),
                        FolderPath = Path.GetFullPath(dir),
                        FolderIcon = "/WPFFolderBrowser;component/Images/closed_folder.ico",
                        FolderListBox = FolderListBox
                    });
                }
                catch
                {
                    // Any other failure for this entry is traced, and the loop continues with the
                    // next folder.
                    Trace.TraceError("Errore non riesco a caricare la directory " + dir);
                }
            }



        }
        #region Init Form First Time
        /// <summary>
        /// Sorgente per le freccette del primo livello
        /// </summary>
        public void LoadFolders(int x)
        {
            // The match is exact and case-sensitive, unlike the lower-cased FolderName test in
            // LoadFolders().
            if (FolderPath == "COMPUTER")
            {
                try
                {
                    // Each trace in this method is written only when the static DEBUG switch is
                    // on.
                    if (DEBUG)
                    {
                        Trace.TraceInformation("01. Sto per Leggere i Driver");
                    }
                    // Operazione per leggere i driver FISICI 
                    DriveInfo[] dinfos = DriveInfo.GetDrives();
                    if (DEBUG)
                    {
                        Trace.TraceInformation("02. Driver Letti con successo");
                    }


                    if (DEBUG)
                    {
                        Trace.TraceInformation("03. Scansione Driver");
                    }
                    //Creo Albero Logico
                    foreach (DriveInfo drive in dinfos)
                    {
                        if (drive.IsReady)
                        {
                            string volumelabel = drive.VolumeLabel;
                            if (volumelabel == "")
                            {
                                volumelabel = drive.Name.TrimEnd('\\');
                            }
                            // One child per ready drive, labelled the same way as in
                            // LoadFolders().
                            Folders.Add(new FolderViewModel
                            {
                                Root = Root,
                                ImageCount = BrowserViewModel.GetNumImage(drive.RootDirectory.FullName).ToString(),
                                FolderPath = drive.RootDirectory.FullName,
                                FolderName = volumelabel,
                                FolderIcon = getIcoFromDrive(drive),
                                FolderListBox = FolderListBox
                            });

                            // Seeds the drive with its first subdirectory. An access error here is
                            // caught by the outer catch and stops loading the remaining drives.
                            var dir = new DirectoryInfo(Folders[Folders.Count - 1].FolderPath).GetDirectories();
                            if (dir.Length > 0)
                            {
                                Folders[Folders.Count - 1].Folders.Add(new FolderViewModel
                                {
                                    Root = Folders[Folders.Count - 1].Root,
                                    FolderName = TraduciNome(dir[0].Name),
                                    ImageCount = "0",
                                    FolderPath = dir[0].FullName,
                                    FolderIcon = "/WPFFolderBrowser;component/Images/closed_folder.ico",
                                    FolderListBox = FolderListBox
                                });
                            }
                        }
                    }
                    if (DEBUG)
                    {
                        Trace.TraceInformation("04. Fine Scansione Driver/Inizio load primo livello");
                    }
                    // Each drive node then lists its own subfolders through LoadFolders().
                    // Expanding a drive later clears these and rebuilds them through
                    // ReadDirectoryTree.
                    foreach (var item in Folders)
                    {
                        item.LoadFolders();
                    }

                    if (DEBUG)
                    {
                        Trace.TraceInformation("05. Fine load primo livello");
                    }
                    return;
                }
                catch
                {
                    // A failure anywhere in the COMPUTER branch is traced, and the method returns
                    // with whatever drives were added.
                    Trace.TraceError("FolderBrowser->LoadFolders()->Path:COMPUTER");
                    return;
                }
            }
            // if RACCOLTA
            if (FolderPath == "RACCOLTA")
            {
                // Builds the library: Pictures, Documents, Music and Video, each added only when
                // its special folder resolves.
                try
                {
                    if (DEBUG)
                    {
                        Trace.TraceInformation("06. Scansione Raccolta");
                    }
                    //Aggiorno le liste per le freccette
                    DirectoryInfo dInfo = null;
                    //Aggiungo Immagini
                    string percorso = Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);//Images
                    try
                    {
                        // Environment.GetFolderPath returns an empty string when the special
                        // folder is unavailable on this machine, so that entry is skipped.
                        if (percorso != "")
                        {
                            dInfo = new DirectoryInfo(percorso);
                        }
                    }
                    catch
                    {
                        Trace.TraceError("Errore FolderBrowser path non valido: " + percorso);
                    }
                    if (dInfo != null)
                    {
                        // The trailing backslash is trimmed, and TraduciNome gets the bare folder
                        // name. Example: Pictures becomes Immagini.
                        Folders.Add(new FolderViewModel
                        {
                            Root = Root,
                            ImageCount = BrowserViewModel.GetNumImage(dInfo.FullName).ToString(),
                            FolderPath = dInfo.FullName.TrimEnd('\\'),
                            FolderName = TraduciNome(dInfo.Name),
                            FolderIcon = "/WPFFolderBrowser;component/Images/image2.ico",
                            FolderListBox = FolderListBox
                        });
                    }
                    //Aggiungo Documenti
                    dInfo = null;
                    percorso = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    try
                    {
                        if (percorso != "")
                        {
                            dInfo = new DirectoryInfo(percorso);
                        }
                    }
                    catch
                    {
                        Trace.TraceError("Errore FolderBrowser path non valido: " + percorso);
                    }
                    if (dInfo != null)
                    {
                        Folders.Add(new FolderViewModel
                        {
                            Root = Root,
                            ImageCount = BrowserViewModel.GetNumImage(dInfo.FullName).ToString(),
                            FolderPath = dInfo.FullName.TrimEnd('\\'),
                            FolderName = TraduciNome(dInfo.Name),
                            FolderIcon = "/WPFFolderBrowser;component/Images/doc.ico",
                            FolderListBox = FolderListBox
                        });
                    }
                    //Aggiungo Musica
                    dInfo = null;
                    percorso = Environment.GetFolderPath(System.Environment.SpecialFolder.MyMusic);
                    try
                    {
                        if (percorso != "")
                        {
                            dInfo = new DirectoryInfo(percorso);
                        }
                    }
                    catch
                    {
                        Trace.TraceError("Errore FolderBrowser path non valido: " + percorso);
                    }
                    if (dInfo != null)
                    {
                        Folders.Add(new FolderViewModel
                        {
                            Root = Root,
                            ImageCount = BrowserViewModel.GetNumImage(dInfo.FullName).ToString(),
                            FolderPath = dInfo.FullName.TrimEnd('\\'),
                            FolderName = TraduciNome(dInfo.Name),
                            FolderIcon = "/WPFFolderBrowser;component/Images/the_music_icon.ico",
                            FolderListBox = FolderListBox
                        });
                    }
                    //Aggiungo Video
                    dInfo = null;
                    percorso = Environment.GetFolderPath(System.Environment.SpecialFolder.MyVideos);
                    try
                    {
                        if (percorso != "")
                        {
                            dInfo = new DirectoryInfo(percorso);
                        }
                    }
                    catch
                    {
                        Trace.TraceError("Errore FolderBrowser path non valido: " + percorso);
                    }
                    if (dInfo != null)
                    {
                        Folders.Add(new FolderViewModel
                        {
                            Root = Root,
                            ImageCount = BrowserViewModel.GetNumImage(dInfo.FullName).ToString(),
                            FolderPath = dInfo.FullName.TrimEnd('\\'),
                            FolderName = TraduciNome(dInfo.Name),
                            FolderIcon = "/WPFFolderBrowser;component/Images/video.ico",
                            FolderListBox = FolderListBox
                        });
                    }
                    if (DEBUG)
                    {
                        Trace.TraceInformation("07. Load From Raccolta");
                    }
                    //Creo Albero Logico
                    foreach (FolderViewModel item in Folders)
                    {
                        // Each library node first lists its own subfolders through LoadFolders().
                        item.LoadFolders();
                        // Only the node whose translated name is Immagini is selected. If the
                        // pictures folder has another name, TraduciNome leaves it untranslated and
                        // nothing is selected here.
                        if (item.FolderName == "Immagini")
                        {
                            // Selecting expands the node, which clears and rebuilds its children
                            // through ReadDirectoryTree. This happens before the public pictures
                            // entry is added, so the rebuild cannot remove that entry.
                            item.IsSelected = true;
                            DirectoryInfo dInfoI = null;
                            percorso = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonPictures);//Images
                            try
                            {
                                if (percorso != "")
                                {
                                    dInfoI = new DirectoryInfo(percorso);
                                }
                            }
                            catch
                            {
                                Trace.TraceError("Errore FolderBrowser path non valido: " + percorso);
                            }
                            if (dInfoI != null)
                            {
                                // The common pictures folder is added under Immagini with a fixed
                                // Italian label.
                                item.Folders.Add(new FolderViewModel
                                {
                                    Root = item.Root,
                                    ImageCount = BrowserViewModel.GetNumImage(dInfoI.FullName).ToString(),
                                    FolderPath = dInfoI.FullName.TrimEnd('\\'),
                                    FolderName = "Immagini pubbliche",
                                    FolderIcon = "/WPFFolderBrowser;component/Images/closed_folder.ico",
                                    FolderListBox = FolderListBox
                                });
                                // The new node then lists its own subfolders.
                                item.Folders[item.Folders.Count - 1].LoadFolders();
                            }
                        }
                    }
                    if (DEBUG)
                    {
                        Trace.TraceInformation("08. Fine Load From Raccolta");
                    }
                    return;
                }
                catch
                {
                    // After a failure here, control falls through to the generic listing below,
                    // which clears Folders and then tries to list RACCOLTA as a directory path.
                    Trace.TraceError("FolderBrowser->LoadFolders()->Path:Raccolta");
                }
            }

            // Every other path lists its subfolders from disk. The path with a backslash appended
            // is kept in repl so that the error trace can show it.
            IEnumerable<string> dirsP = null;
            string repl = "";
            try
            {
                // Load from Directory
                dirsP = Directory.EnumerateDirectories(repl = (FolderPath + @"\")).Select(dir => dir);
            }
            catch
            {
                Trace.TraceError("FolderBrowser->LoadFolders()->Path:" + repl);
            }

            // Folders is cleared even when listing failed, so a node whose folder cannot be read
            // ends up with no children.
            Folders.Clear();
            // Aggiungo i logici al primo livello
            if (dirsP != null)
            {
                // dirsP is enumerated twice, once to build this trace text and once to add nodes,
                // so the folder is read from disk twice.
                string ss = "";
                foreach (var item in dirsP)
                {
                    ss += item + ";" + System.Environment.NewLine;
                }
                if (DEBUG)
                {
                    Trace.TraceInformation("09. Load From Directory " + ss);
                }
                foreach (var item in dirsP)
                {
                    try
                    {
                        if (item != "")
                        {
                            // Folders that do not exist and any folder with the System bit set are
                            // skipped. This differs from the exact-match test in
                            // ReadDirectoryTree: a System|Directory folder is skipped here but
                            // listed there.
                            DirectoryInfo newitem = new DirectoryInfo(item);
                            // se non esiste ignora
                            if (!newitem.Exists)
                            {
                                continue;
                            }
                            // se è di sistema ignora
                            if ((newitem.Attributes & FileAttributes.System) == FileAttributes.System)
                            {
                                continue;
                            }
                            // Unlike the seeds made elsewhere, this child is filled with every
                            // qualifying subfolder, each with its own image count.
                            Folders.Add(new FolderViewModel
                            {
                                Root = Root,
                                FolderName = TraduciNome(item),
                                ImageCount = BrowserViewModel.GetNumImage(Path.GetFullPath(item)).ToString(),
                                FolderPath = Path.GetFullPath(item),
                                FolderIcon = "/WPFFolderBrowser;component/Images/closed_folder.ico",
                                FolderListBox = FolderListBox
                            });
                            // The subfolders of the new child are read here, and the same
                            // existence and System filters are applied to each of them.
                            var subDirs = Directory.EnumerateDirectories(item).Select(diri => diri);
                            Folders[Folders.Count - 1].Folders.Clear();
                            foreach (var itemi in subDirs)
                            {
                                // A failure on one subfolder is swallowed silently and the next
                                // one is tried; a failure on the folder itself skips it with no
                                // trace.
                                try
                                {
                                    DirectoryInfo newitemi = new DirectoryInfo(itemi);
                                    // se non esiste ignora
                                    if (!newitemi.Exists)
                                    {
                                        continue;
                                    }
                                    // se è di sistema ignora
                                    if ((newitemi.Attributes & FileAttributes.System) == FileAttributes.System)
                                    {
                                        continue;
                                    }
                                    Folders[Folders.Count - 1].Folders.Add(new FolderViewModel
                                    {
                                        Root = Folders[Folders.Count - 1].Root,
                                        FolderName = TraduciNome(itemi),
                                        ImageCount = BrowserViewModel.GetNumImage(Path.GetFullPath(itemi)).ToString(),
                                        FolderPath = Path.GetFullPath(itemi),
                                        FolderIcon = "/WPFFolderBrowser;component/Images/closed_folder.ico",
                                        FolderListBox = FolderListBox
                                    });
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }
                if (DEBUG)
                {
                    Trace.TraceInformation("10. Fine Load From Directory");
                }
            }
        }
        #endregion
        /// <summary>
        /// Picks a drive icon by drive type. Only CD-ROM, network and removable drives get their
        /// own icons; every other type gets the same shell32_9 icon.
        /// </summary>
        private string getIcoFromDrive(DriveInfo drive)
        {
            switch (drive.DriveType)
            {
                case DriveType.CDRom:
                    return "/WPFFolderBrowser;component/Images/shell32_12.ico";
                case DriveType.Fixed:
                    return "/WPFFolderBrowser;component/Images/shell32_9.ico";
                case DriveType.Network:
                    return "/WPFFolderBrowser;component/Images/shell32_10.ico";
                case DriveType.NoRootDirectory:
                    return "/WPFFolderBrowser;component/Images/shell32_9.ico";
                case DriveType.Ram:
                    return "/WPFFolderBrowser;component/Images/shell32_9.ico";
                case DriveType.Removable:
                    return "/WPFFolderBrowser;component/Images/shell32_8.ico";
                case DriveType.Unknown:
                    return "/WPFFolderBrowser;component/Images/shell32_9.ico";
                default:
                    return "/WPFFolderBrowser;component/Images/shell32_9.ico";
            }
        }
    }

}
