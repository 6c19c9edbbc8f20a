/*
 * Manages the elements placed on one WPF page canvas of a layout editor: photos, texts, calendars,
 * clip art and placeholder frames (ZentazoSegnaPosto). A manager attaches to a Canvas through
 * CVSParent, which wires the mouse, drop and key handlers; from then on it creates, aligns, snaps,
 * copies, deletes and finalizes ZentazoElement children, mostly by scanning CVSParent.Children and
 * acting on SelectedElement. The host learns about changes through the events, which the
 * Invoke/Richiama helpers raise after a null check, and every new ZentazoElement receives the
 * manager in its constructor. Static members such as FotoMaps, PathActiveOrdine, StoredFont,
 * TextInfo, PFVM and the theme flags are shared by all manager instances. CVSParent must be set
 * before nearly every other member is used, and the finalize methods remove helper children that
 * InitElements adds back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using CommonData;
using System.Windows.Media.Effects;
using System.IO;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Xml.Serialization;

namespace GarbeRel
{
    /// <summary>
    /// Holds per-page editing state (selection, zoom, safe areas, composition type, undo manager,
    /// guide lines, snapping flags) next to static state shared by all pages.
    /// </summary>
    public class ElementManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Default text of an info element; TextInfoDefault2 is the same text with the angle
        /// brackets written as the XML entities &amp;lt; and &amp;gt;. The title pair below follows
        /// the same scheme.
        /// </summary>
        public static string TextInfoDefault = "<Fai doppio clik e personalizza il dorso ora>";
        public static string TextInfoDefault2 = "&lt;Fai doppio clik e personalizza il dorso ora&gt;";

        public static string TextTitleDefault = " < Inserisci qui il titolo>";
        public static string TextTitleDefault2 = " &lt; Inserisci qui il titolo&gt;";
        /// <summary>
        /// Copied once when the type is initialised, so later changes to CommonData.Resolution.DPI
        /// are not seen here. It converts centimetres to pixels as cm * DPIBase / 2.54.
        /// </summary>
        private static double DPIBase = CommonData.Resolution.DPI;
        /// <summary>
        /// Font settings shared by every manager, changed through SetStoredFont and read to size
        /// the text of newly added elements.
        /// </summary>
        private static Font storedFont = new Font();
        public bool MultiEffetto;
        public bool Pocket;
        private bool _Modified = false;
        /// <summary>
        /// The methods below that add or rearrange elements set this to -100.
        /// </summary>
        private int _LastIDFinalize = 0;
        /// <summary>
        /// Fixed seed 5, so each new manager produces the same sequence of random rotations and
        /// size changes in the randomized AggiungiElemento overload.
        /// </summary>
        Random Random = new Random(5);
        public List<string> FileMancanti = new List<string>();
        /// <summary>
        /// Debounce timer of 400 ms: AttivaDirty restarts it, and time_Elapsed re-renders the
        /// selected elements once the calls stop. Its Elapsed event runs on a thread-pool thread,
        /// which is why RenderImageTimer goes through the dispatcher.
        /// </summary>
        System.Timers.Timer time = new System.Timers.Timer(400);

        private Canvas _CVSParent = null;
        /// <summary>
        /// Created by the CVSParent setter with a 400 ms interval; MoveLine stores the element it
        /// moved in Tag, and each tick stops the timer and calls ClickMouseDown on that element.
        /// </summary>
        DispatcherTimer timeAnchor;
        /// <summary>
        /// Rubber-band rectangle, created on a left press on the bare canvas and removed on
        /// release; InitElements also adds one and the finalize methods remove it.
        /// </summary>
        private DragSelector brdSelector;
        /// <summary>
        /// Grid overlay added by InitElements, sized by InitGriglia and shown or hidden through
        /// ShowGriglia.
        /// </summary>
        private griglia brdGrid;

        /// <summary>
        /// Rebuilds the preflight entries of one page in the shared PFVM list. pagina is either a
        /// plain page key or "key_description_index": "P3_Cover_5" gives Pagina "P3", DesPagina
        /// "Cover" and IDPagina "5", while a plain key keeps IDPagina "-1" and also serves as
        /// description. Each element can produce up to three codes (photo quality, margin cut,
        /// text), and LayoutVuoti can add one entry with code "4".
        /// </summary>
        private void ScriviPreFlight(string pagina, List<ZentazoElement> lista, ObservableCollection<FolderBrowser.PhotoBrowser> foto, bool LayoutVuoti)
        {
            // With no preflight view model there is nowhere to report, so the page is skipped
            // without any message.
            if (PFVM == null) { return; }
            string Page = pagina.Split('_')[0];
            string iPage = "-1";
            string desPag = Page;
            if (pagina.Contains("_"))
            {
                desPag = pagina.Split('_')[1];
                iPage = pagina.Split('_')[2];
            }
            // Existing entries of this page are removed first, so repeated calls replace them
            // instead of piling up; ToList copies the matches so removing them does not change the
            // collection being enumerated.
            var l = PFVM.PreFlightElements.Where(x => x.Pagina == Page).ToList();
            if (l != null)
            {
                foreach (CommonData.Manager.PreFlightElement ev in l)
                {
                    PFVM.PreFlightElements.Remove(ev);
                }
            }
            foreach (ZentazoElement el in lista)
            {
                string txtFoto = "";
                string txtTesto = "";
                string txtBordi = "";
                string img = "";
                // Quality code "2" is set only for photo and photo-text elements flagged by
                // VerificaQuality.
                if (el.TypeElement == ZentazoElementType.Foto || el.TypeElement == ZentazoElementType.FotoText)
                {
                    if (el.VerificaQuality)
                    {
                        txtFoto = "2";
                    }
                }
                // Margin codes are skipped in theme compositions; otherwise TypeTaglio.Probabile
                // gives "1", TypeTaglio.Sicuro gives "0", and any other value gives none.
                if (!IsTemaComposition)
                {
                    if (el.TaglioMargini == TypeTaglio.Probabile)
                    {
                        txtBordi = "1";
                    }
                    if (el.TaglioMargini == TypeTaglio.Sicuro)
                    {
                        txtBordi = "0";
                    }
                }
                // txtTesto is not filled anywhere in this method, so the joined string is empty
                // only when neither a photo code nor a margin code applies.
                string UnioneErrori = txtFoto + txtBordi + txtTesto;
                if (UnioneErrori != "")
                {
                    // Joining with 'æ' and splitting yields exactly three slots: index 0 photo, 1
                    // margin, 2 text. An element with both codes, "2æ1æ", therefore produces two
                    // entries, and the empty slot is skipped below.
                    string[] LisErrori = (txtFoto + "æ" + txtBordi + "æ" + txtTesto).Split('æ');
                    for (int i = 0; i <= LisErrori.Length - 1; i++)
                    {
                        string erroretipo = LisErrori[i];
                        if (erroretipo.ToString() != "")
                        {
                            // Clip art (IdClipArt not 0) and locked elements get no entries.
                            if (el.IdClipArt == 0 && !el.Bloccato)
                            {
                                CommonData.Manager.PreFlightElement p = new CommonData.Manager.PreFlightElement();
                                p.MessageType = CommonData.Manager.PreFlightMessageType.Warning;

                                // continue inside this switch applies to the enclosing for loop,
                                // so PDF and spine text-path elements add nothing for any slot.
                                switch (el.TypeElement)
                                {
                                    case ZentazoElementType.PDF:
                                        continue;
                                    case ZentazoElementType.TextPathDorso:
                                        continue;
                                    case ZentazoElementType.Foto:
                                        p.PreFlightElementType = CommonData.Manager.PreFlightElementType.Foto;
                                        // Only the quality slot of a plain photo is raised to
                                        // Error; margin codes and the codes of other types stay
                                        // Warning.
                                        if (i == 0)
                                        {
                                            if (erroretipo == "2") { p.MessageType = CommonData.Manager.PreFlightMessageType.Error; }
                                        }
                                        break;
                                    case ZentazoElementType.Text:
                                        p.PreFlightElementType = CommonData.Manager.PreFlightElementType.Testo;
                                        img = "/TorvoLin;component/Images/inserisci-testo.png";
                                        break;
                                    case ZentazoElementType.FotoText:
                                        p.PreFlightElementType = CommonData.Manager.PreFlightElementType.Foto;
                                        break;
                                    case ZentazoElementType.Datario:
                                        p.PreFlightElementType = CommonData.Manager.PreFlightElementType.Data;
                                        img = "/TorvoLin;component/Images/calendar.png";
                                        break;
                                    case ZentazoElementType.TextInfo:
                                        p.PreFlightElementType = CommonData.Manager.PreFlightElementType.Foto;
                                        break;
                                    case ZentazoElementType.TextPathInfo:
                                        p.PreFlightElementType = CommonData.Manager.PreFlightElementType.Foto;
                                        break;
                                }
                                // Page fields come from the split of pagina done at the top, so
                                // all entries of one call share them.
                                p.IDPagina = iPage;
                                p.DesPagina = desPag;
                                p.Pagina = Page;
                                p.Messaggio = txtFoto;
                                p.PathSource = el.PathSource;
                                // The preview path prefers the matching browser entry's ShowPath,
                                // then the element's own PathShow, then its source path; elements
                                // without a source show the icon chosen in the switch, which stays
                                // empty for the photo-like types.
                                if (el.PathSource != "")
                                {
                                    FolderBrowser.PhotoBrowser fb = foto.Where(x => x.FullPath == el.PathSource).FirstOrDefault();
                                    if (fb != null)
                                    {
                                        p.PathShow = fb.ShowPath;
                                    }
                                    else if (el.PathShow != "")
                                    {
                                        p.PathShow = el.PathShow;
                                    }
                                    else
                                    {
                                        p.PathShow = el.PathSource;
                                    }
                                }
                                else
                                { p.PathShow = img; }

                                // Messaggio ends up holding the code of this slot only.
                                p.Messaggio = erroretipo;

                                // One entry per non-empty slot, so one element can add two
                                // entries.
                                PFVM.PreFlightElements.Add(p);
                            }
                        }
                    }
                }
            }
            // When the caller reports placeholders without photos, one entry with code "4" is
            // added. The check runs over the entries of every page, so an existing "4" from
            // another page also prevents a new one.
            if (LayoutVuoti)
            {
                if (PFVM.PreFlightElements.Where(x => x.Messaggio == "4").ToList().Count == 0)
                {
                    CommonData.Manager.PreFlightElement p = new CommonData.Manager.PreFlightElement();
                    p.MessageType = CommonData.Manager.PreFlightMessageType.Warning;

                    p.IDPagina = iPage;
                    p.DesPagina = desPag;
                    p.Pagina = Page;
                    p.PreFlightElementType = CommonData.Manager.PreFlightElementType.Foto;
                    p.PathShow = "/TorvoLin;component/Images/ominoVert.png";
                    p.Messaggio = "4";
                    PFVM.PreFlightElements.Add(p);
                }
            }
        }

        public bool LowQuality()
        {
            // True as soon as any plain photo child is flagged by VerificaQuality; photo-text
            // elements are not checked here, unlike in ScriviPreFlight.
            foreach (var ev in this.CVSParent.Children)
            {
                if (ev is ZentazoElement && (ev as ZentazoElement).TypeElement == ZentazoElementType.Foto
                    && (ev as ZentazoElement).VerificaQuality) { return true; }
            }
            return false;
        }

        public void SbloccaElementiSelezionati()
        {
            foreach (ZentazoElement el in SelectedElement)
            {
                if (el != null)
                {
                    el.Bloccato = false;
                }
            }
        }

        /// <summary>
        /// Returns, and caches in FotoMaps, the thumbnail path for a source photo. The rotation
        /// adds r90, r180 or r270 to the cache key only; the path built is the same for every
        /// rotation. Example: "C:\Foto\Mare\img1.jpg" gives the subfolder "Mare" and the result
        /// &lt;base&gt;\LYThumb\Mare\img1_tmb.jpg. Only the folders are created here; no image file
        /// is written.
        /// </summary>
        public static string GetPathShow(string PathSource, Rotation rotation)
        {
            string suffisso = "";
            // Creates the map lazily when InitFotoMaps has not run yet.
            if (FotoMaps == null)
            {
                FotoMaps = new Dictionary<string, string>();
            }
            if (rotation == Rotation.Rotate90) { suffisso = "r90"; }
            if (rotation == Rotation.Rotate270) { suffisso = "r270"; }
            if (rotation == Rotation.Rotate180) { suffisso = "r180"; }
            if (!FotoMaps.ContainsKey(PathSource + suffisso))
            {
                // Picks the base folder and writes it back into the static PathActiveOrdine: its
                // current value if that directory exists, else PathRotated, else the user's
                // Documents folder. Later calls and InitFotoMaps then use this new base.
                if (PathActiveOrdine == null) { PathActiveOrdine = ""; }
                if (!Directory.Exists(PathActiveOrdine)) { PathActiveOrdine = ""; }
                if (PathActiveOrdine == "") { PathActiveOrdine = PathRotated; }
                if (!Directory.Exists(PathActiveOrdine)) { PathActiveOrdine = ""; }
                if (PathActiveOrdine == "") { PathActiveOrdine = Environment.GetFolderPath(Environment.SpecialFolder.Personal); }
                if (!Directory.Exists(PathActiveOrdine)) { Directory.CreateDirectory(PathActiveOrdine); }
                // Thumbnails live under a LYThumb folder in the base, split into one subfolder per
                // source folder name.
                string cartella = System.IO.Path.Combine(PathActiveOrdine, "LYThumb");
                if (!Directory.Exists(cartella)) { Directory.CreateDirectory(cartella); }
                FileInfo info = new FileInfo(PathSource);
                // The subfolder is the directory path with its parent's path cut off and ':' and
                // separators removed, e.g. "C:\Foto\Mare" minus "C:\Foto" gives "\Mare" and then
                // "Mare".
                string sottoCartella = info.DirectoryName.Replace(info.Directory.Parent != null ? info.Directory.Parent.FullName : "", "");
                sottoCartella = sottoCartella.Replace(":", "").Replace("/", "").Replace("\\", "");
                cartella = System.IO.Path.Combine(cartella, sottoCartella);
                if (!Directory.Exists(cartella)) { Directory.CreateDirectory(cartella); }
                // Extension includes the dot, so "img1.jpg" gives base "img1"; a name without
                // extension is used as it is.
                string nomeBase = info.Extension != "" ? info.Name.Replace(info.Extension, "") : info.Name;
                cartella = System.IO.Path.Combine(cartella, nomeBase + "_tmb" + info.Extension);
                // Only cache misses reach this point, so each key is added once and later calls
                // return the stored path unchanged.
                FotoMaps.Add(PathSource + suffisso, cartella);
            }
            return FotoMaps[PathSource + suffisso];
        }

        /// <summary>
        /// Writes FotoMaps as a list of two-element [key, thumbnail] arrays, the shape InitFotoMaps
        /// reads back. An existing file is overwritten, and when the map was never created no file
        /// is written at all.
        /// </summary>
        public static void SerializeFotoMaps(string FilePath)
        {
            List<string[]> lista = new List<string[]>();
            if (FotoMaps != null)
            {
                foreach (string chiave in FotoMaps.Keys)
                {
                    lista.Add(new string[] { chiave, FotoMaps[chiave] });
                }
                // XmlSerializer is used with List<string[]> because it cannot serialize a
                // Dictionary directly; the pairs are flattened into arrays for that reason.
                XmlSerializer serializer = new XmlSerializer(typeof(List<string[]>));
                using (StreamWriter writer = new StreamWriter(FilePath))
                {
                    serializer.Serialize(writer, lista);
                }
            }
        }

        /// <summary>
        /// Replaces FotoMaps with the pairs stored by SerializeFotoMaps, keeping only entries whose
        /// source photo can still be found. A missing file leaves an empty map, and an unreadable
        /// or malformed file is treated as an empty list. PathActiveOrdine should be set first,
        /// because moved files are searched under it.
        /// </summary>
        public static void InitFotoMaps(string FilePath)
        {
            FotoMaps = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) { return; }
            // The wait cursor is set after the early return, so a missing file does not change the
            // cursor.
            Mouse.OverrideCursor = Cursors.Wait;
            XmlSerializer serializer = new XmlSerializer(typeof(List<string[]>));
            List<string[]> lista = new List<string[]>();
            try
            {
                using (StreamReader reader = new StreamReader(FilePath))
                {
                    lista = (List<string[]>)serializer.Deserialize(reader);
                }
            }
            catch
            {
                lista = new List<string[]>();
            }
            foreach (string[] voce in lista)
            {
                string origine = voce[0];
                string miniatura = voce[1];
                // A source that has moved is looked up by file name, first in PathActiveOrdine,
                // then in the loose-photo folder; if neither has it, the entry is dropped. An
                // empty source is kept as it is.
                if (!File.Exists(origine) && origine != "")
                {
                    origine = System.IO.Path.Combine(PathActiveOrdine, System.IO.Path.GetFileName(origine));
                    if (!File.Exists(origine))
                    {
                        origine = System.IO.Path.Combine(CommonData.ZentazoPath.ZentazoFotoScioltePath, System.IO.Path.GetFileName(origine));
                        if (!File.Exists(origine)) { continue; }
                    }
                }
                if (!File.Exists(miniatura) && miniatura != "")
                {
                    miniatura = System.IO.Path.Combine(System.IO.Path.Combine(PathActiveOrdine, "LYThumb"), System.IO.Path.GetFileName(miniatura));
                    if (miniatura != "")
                    {
                        miniatura = System.IO.Path.Combine(PathActiveOrdine, System.IO.Path.GetFileName(miniatura));
                        if (!File.Exists(miniatura))
                        {
                            miniatura = System.IO.Path.Combine(CommonData.ZentazoPath.ZentazoFotoScioltePath, System.IO.Path.GetFileName(miniatura));
                            if (!File.Exists(miniatura)) { continue; }
                        }
                    }
                }
                // The corrected source path becomes the key; if two stored entries resolve to the
                // same path, the first one is kept.
                if (!FotoMaps.ContainsKey(origine))
                {
                    FotoMaps.Add(origine, miniatura);
                }
            }
            // The wait cursor set above is cleared once the map is rebuilt.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Follows the same loading steps as InitFotoMaps and differs only in how a thumbnail path
        /// that no longer exists is rebuilt.
        /// </summary>
        public static void zzInitFotoMaps(string FilePath)
        {
            FotoMaps = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) { return; }
            Mouse.OverrideCursor = Cursors.Wait;
            XmlSerializer serializer = new XmlSerializer(typeof(List<string[]>));
            List<string[]> lista = new List<string[]>();
            try
            {
                using (StreamReader reader = new StreamReader(FilePath))
                {
                    lista = (List<string[]>)serializer.Deserialize(reader);
                }
            }
            catch
            {
                lista = new List<string[]>();
            }
            foreach (string[] voce in lista)
            {
                string origine = voce[0];
                string miniatura = voce[1];
                if (!File.Exists(origine) && origine != "")
                {
                    origine = System.IO.Path.Combine(PathActiveOrdine, System.IO.Path.GetFileName(origine));
                    if (!File.Exists(origine))
                    {
                        origine = System.IO.Path.Combine(CommonData.ZentazoPath.ZentazoFotoScioltePath, System.IO.Path.GetFileName(origine));
                        if (!File.Exists(origine)) { continue; }
                    }
                }
                if (!File.Exists(miniatura) && miniatura != "")
                {
                    miniatura = System.IO.Path.Combine(System.IO.Path.Combine(PathActiveOrdine, "LYThumb"), System.IO.Path.GetFileName(miniatura));
                    if (origine != "")
                    {
                        origine = System.IO.Path.Combine(PathActiveOrdine, System.IO.Path.GetFileName(origine));
                        if (!File.Exists(miniatura))
                        {
                            miniatura = System.IO.Path.Combine(CommonData.ZentazoPath.ZentazoFotoScioltePath, System.IO.Path.GetFileName(miniatura));
                            if (!File.Exists(miniatura)) { continue; }
                        }
                    }
                }
                if (!FotoMaps.ContainsKey(origine))
                {
                    FotoMaps.Add(origine, miniatura);
                }
            }
            Mouse.OverrideCursor = null;
        }

        #region Variabili Eventi
        /// <summary>
        /// Events through which the host reacts to canvas actions; each is raised by a matching
        /// public helper further down that first checks for subscribers.
        /// </summary>
        public event SelectedElementDelegate OnSelectedElement;
        public event RitagliaElementDelegate OnRitagliaElement;
        public event KeyEventHandler OnKeyDown;
        public event ActionExecuteDelegate OnActionExecute;
        public event EventHandler OnInfoMarginiActive;
        public event EventHandler OnInfoZentazoElement;
        public event EventHandler OnCambiaTestoMagico;
        public event EventHandler OnCambiaQRcode;
        public event OnEffectClickDelegate OnEffectClick;
        public event OnChangeTipoComposizioneDelegate OnChangeTipoComposizione;
        public event PersonalizzaElementoDelegate OnPersonalizzaCalendarioClick;
        public event PersonalizzaElementoDelegate OnPersonalizzaDayCalendarioClick;
        public event PersonalizzaElementoDelegate OnPersonalizzaBordoClick;
        public event DropEffectDelegate OnDropEffect;
        public event DeleteEffectDelegate OnDeleteEffect;
        public event DropExecuteDelegate OnDropExecute;
        public event RotateExecuteDelegate OnRotateFotoExecute;
        public event DeleteExecuteDelegate OnDeleteElement;
        public event SelectionChangedDelegate OnSelectionChanged;
        /// <summary>
        /// Delegate types of the events above; DragInfoEventArgs payloads carry photo entries as
        /// string[] pairs.
        /// </summary>
        public delegate void PersonalizzaElementoDelegate(ZentazoElement el, object option);
        public delegate void RitagliaElementDelegate(ZentazoElement el, object option);
        public delegate void SelectedElementDelegate(ZentazoElement el, List<string> ListaEffetti);
        public delegate void ActionExecuteDelegate(ZentazoElement el, IActionExecute ActionExecute);
        public delegate void OnEffectClickDelegate();
        public delegate void OnChangeTipoComposizioneDelegate();
        public delegate void DropEffectDelegate(string e);
        public delegate void DeleteEffectDelegate(string e);
        public delegate void DropExecuteDelegate(DragInfoEventArgs e);
        public delegate void RotateExecuteDelegate(List<DragInfoEventArgs> e);
        public delegate void DeleteExecuteDelegate(DragInfoEventArgs e);
        public delegate void SelectionChangedDelegate(TextRange e);
        #endregion

        #region Proprietà
        /// <summary>
        /// Fallback base folder for thumbnails when PathActiveOrdine does not name an existing
        /// directory.
        /// </summary>
        public static string PathRotated { get; set; }
        /// <summary>
        /// Starts as a marker value; GetPathShow replaces it with a real folder whenever no
        /// directory with that name exists.
        /// </summary>
        private static string pathActiveOrdine = "nosetpath";
        public static string PathActiveOrdine {
            get
            {
                return pathActiveOrdine;
            }
            set
            {
                pathActiveOrdine = value;
            }
        }

        /// <summary>
        /// Raised while a batch selection is applied, so that ZentazoElement.IsSelected can add to
        /// the selection instead of replacing it.
        /// </summary>
        public static bool MultiSelector { get; set; }

        /// <summary>
        /// Also set by the Modified setter, so every assignment to Modified gives it the same
        /// value; it can be set alone as well.
        /// </summary>
        public bool RicreaMiniatura{get;set;}
        public bool Modified
        {
            get { return _Modified; }
            set
            {
                _Modified = value;
                RicreaMiniatura = value;
            }
        }

        public int LastIDFinalize
        {
            get { return _LastIDFinalize; }
            set { _LastIDFinalize = value; }
        }

        /// <summary>
        /// Shared preflight list filled by ScriviPreFlight; while it is null, preflight writing is
        /// skipped.
        /// </summary>
        public static CommonData.Manager.PreFlightVM PFVM { get; set; }
        /// <summary>
        /// Set to the newest element by AggiungiElemento and AggiungiElementoClipArt.
        /// </summary>
        public static ZentazoElement LastZentazoElement { get; set; }
        
        /// <summary>
        /// Default text settings, created by the add methods the first time a text element is made,
        /// with the size taken as StoredFont.Size divided by ZoomFactor.
        /// </summary>
        public static InfoTesto TextInfo { get; set; }
        /// <summary>
        /// Key is the source path plus an optional rotation suffix, value is the thumbnail path;
        /// filled by GetPathShow and InitFotoMaps.
        /// </summary>
        public static Dictionary<string,string> FotoMaps { get; set; }
        public static System.Windows.Input.Cursor HandCursor { get; set; }
        public static bool ConigliettoMode { get; set; }
        public static bool IsDesignComposition { get; set; }
        /// <summary>
        /// In theme compositions the preflight skips margin codes, drops outside placeholders are
        /// refused unless NoRatio is set, and text elements cannot be deleted; SbloccaAll clears
        /// it.
        /// </summary>
        public static bool IsTemaComposition { get; set; }
        public static bool IsTemaLockato { get; set; }

        public static bool NoRatio { get; set; }
        /// <summary>
        /// When true, AlignElement also moves inner-locked elements and keeps their placeholders at
        /// the same position.
        /// </summary>
        public static bool BoxFotoUnLock { get; set; }
        private double zoomFactor = 1;

        public double ZoomFactor
        {
            // A zero zoom reads as 1, so callers that divide by ZoomFactor do not divide by zero;
            // code that reads the field zoomFactor directly, such as the CVSParent setter and
            // GetPointGrid, does not get this guard.
            get { if (zoomFactor != 0)
                {
                    return zoomFactor;
                }
                else
                {
                    return 1;
                }
            }
            set { zoomFactor = value; }
        }
        /// <summary>
        /// New text elements are pushed inside AreaInner; BeginFinalizeElements compares note
        /// heights with AreaInnerVerde.Height.
        /// </summary>
        public Rect AreaInner { get; set; }
        public Rect AreaInnerVerde { get; set; }
        public Rect AreaInnerRossa { get; set; }
        public double QualityFoto { get; set; }
        public double QualityPage { get; set; }

        /// <summary>
        /// Shows or hides the helpers that should not appear in print: visible placeholders, photo
        /// swap images and text decorators.
        /// </summary>
        public void ShowCanvasStampa(Canvas cvs, Visibility visibile,ref List<FrameworkElement> ls )
        {
            // ls works as a cache owned by the caller: only an empty list is rebuilt, so the first
            // call records which helpers are visible right now and later calls toggle that same
            // set, even after they have been hidden and IsVisible would be false.
            if (ls.Count == 0)
            {

                // The new list reaches the caller through ref; the instance that was passed in is
                // not filled.
                ls = new List<FrameworkElement>();
                foreach (var e in cvs.Children)
                {
                    if (e is ZentazoSegnaPosto && (e as ZentazoSegnaPosto).IsVisibile())
                    {
                        ls.Add((e as ZentazoSegnaPosto));
                    }
                    if (e is ZentazoElement)
                    {
                        if ((e as ZentazoElement).TypeElement == ZentazoElementType.Foto)
                        {
                            // Only helpers visible at the moment of the first call are recorded.
                            var img = (e as ZentazoElement).GetImgSwap();
                            if (img != null && img.IsVisible)
                            {
                                ls.Add(img);
                            }
                        }
                        else if ((e as ZentazoElement).TypeElement == ZentazoElementType.Text)
                        {
                            var br = (e as ZentazoElement).GetTextDecorator();
                            if (br != null && br.IsVisible)
                            {
                                ls.Add(br);
                            }
                        }
                    }
                }
            }
            foreach (var e in ls)
            {
                e.Visibility = visibile;
            }
        }
        public InfoTipoComposizione InfoTipoComposizione { get; set; }
        public InfoTipoComposizione InfoTipoComposizioneBK { get; set; }
        #endregion

        #region Other
        /// <summary>
        /// Forwards a key press to OnKeyDown subscribers; the canvas KeyDown handler also calls it.
        /// </summary>
        public void RichiamaKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (OnKeyDown != null)
            {
                OnKeyDown(sender, e);
            }
        }

        private void _CVSParent_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            RichiamaKeyDown(sender, e);
        }

        #endregion

        #region Gestione Eventi Layout CVS
        /// <summary>
        /// Only Smart and Classica are copied into both InfoTipoComposizione and its backup copy;
        /// any other value keeps their default composition type.
        /// </summary>
        public ElementManager(TipiComposizione tipoComposizione = TipiComposizione.Smart)
        {
            
            UnRedoManager = new UnReDo();
            InfoTipoComposizione = new InfoTipoComposizione();
            InfoTipoComposizioneBK = new InfoTipoComposizione();
            if (tipoComposizione == TipiComposizione.Smart)
            {
                InfoTipoComposizione.TipoComposizione = TipiComposizione.Smart;
                InfoTipoComposizioneBK.TipoComposizione = TipiComposizione.Smart;
            }
            else if (tipoComposizione == TipiComposizione.Classica)
            {
                InfoTipoComposizione.TipoComposizione = TipiComposizione.Classica;
                InfoTipoComposizioneBK.TipoComposizione = TipiComposizione.Classica;
            }
            // The debounce timer is stopped and hooked once here, so AttivaDirty only has to
            // restart it.
            time.Stop();
            time.Elapsed += new System.Timers.ElapsedEventHandler(time_Elapsed);
        }

        public void InitImage()
        {
            if (CVSParent != null)
            {
                foreach (var c in CVSParent.Children)
                {
                    // Elements with an empty PathSource have no image to render and are skipped.
                    if (c is ZentazoElement && (c as ZentazoElement).PathSource != "")
                    {
                        (c as ZentazoElement).RenderImage(false);
                    }
                }
            }
        }
        /// <summary>
        /// Scales every element and placeholder for a new zoom and offset. Each call raises every
        /// element's Z-index by 100, so repeated calls keep growing the values while their relative
        /// order stays the same; placeholders keep their Z-index.
        /// </summary>
        public void ScalaElementi(double Scale,Point OffSet,bool Refresh,double Zoom)
        {
            if (CVSParent != null)
            {
                foreach (var c in CVSParent.Children)
                {
                    if (c is ZentazoElement)
                    {
                        ((ZentazoElement)c).ScalaElemento(Scale, OffSet,Refresh,Zoom);
                        Panel.SetZIndex((ZentazoElement)c, Panel.GetZIndex((ZentazoElement)c) + 100);                        
                    }
                    if (c is ZentazoSegnaPosto)
                    {                                                
                        ((ZentazoSegnaPosto)c).ScalaElemento(Scale, OffSet);
                    }
                }
            }
        }

        /// <summary>
        /// Makes every other selected element match the size of the first selected one: tag "1"
        /// copies only the width (height passed as NaN), tag "2" only the height, any other tag
        /// both. Week, note and inner-locked elements are left unchanged.
        /// </summary>
        public void ResizeElement(string tag)
        {
            if (SelectedElement.Count == 0)
            {
                MessageBox.Show("Seleziona uno o più elementi per questa funzione");
                return;
            }
            // With a single element there is nothing to match, since the first selected element is
            // only the reference.
            if (SelectedElement.Count == 1)
            {
                MessageBox.Show("Seleziona  più elementi per questa funzione");
                return;
            }
            double W = SelectedElement[0].WidthContent;
            double H = SelectedElement[0].HeightContent;
            if (tag == "1") { H = Double.NaN; }
            if (tag == "2") { W = Double.NaN; }
            foreach (ZentazoElement el in SelectedElement)
            {
                if (el.TypeElement != ZentazoElementType.WeekElement && el.TypeElement != ZentazoElementType.NoteElement && el.LockLayout != LockType.Inner && el != SelectedElement[0])
                {
                    el.Resize(W, H);
                }
            }
        }

        /// <summary>
        /// Replaces the outer effect of every plain photo with eff: the old effect, frame flag and
        /// effect name are cleared before ApplicaEffetto, so effects do not stack. Multi-photos are
        /// left unchanged.
        /// </summary>
        public void ApplicaEffettoDesign(EffectViewItem eff)
        {
            if (CVSParent == null) { return; }
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoElement && ((ZentazoElement)c).TypeElement == ZentazoElementType.Foto &&
                    ((ZentazoElement)c).IsMultiFoto == false)
                {
                    ((ZentazoElement)c).EliminaEffetto("esterno", FxTool.DataModel.TagFxFamiglia.Principale);
                    ((ZentazoElement)c).EffettoApplicato = "";
                    ((ZentazoElement)c).Effect = null;
                    ((ZentazoElement)c).CorniceAttiva = false;
                    ((ZentazoElement)c).ApplicaEffetto(eff);
                }
            }

        }

        /// <summary>
        /// Moves only the first selected element one step forward (tag "0") or backward (any other
        /// tag) in the stacking order.
        /// </summary>
        public void FrontBack(string tag)
        {
            if (SelectedElement.Count == 0)
            {
                MessageBox.Show("Seleziona uno o più elementi per questa funzione");
                return;
            }
            if (tag == "0")
            {
                SelectedElement[0].OrdinaAvanti();
            }
            else
            {
                SelectedElement[0].OrdinaIndietro();
            }
        }

        public void AlignElement(ElementAlign align)
        {
            // Same alignment with no extra offset.
            AlignElement(align, new Point(0, 0));
        }

        /// <summary>
        /// Aligns the selected elements either to the first selected one (edge modes) or inside a
        /// canvas area (centre modes).
        /// </summary>
        public void AlignElement(ElementAlign align, Point ArrangePoint)
        {
            if (SelectedElement.Count == 0)
            {
                MessageBox.Show("Seleziona uno o più elementi per questo allineamento");
                return;
            }
            // The first selected element is the reference: its left, top and content size drive
            // the edge alignments.
            double L = Canvas.GetLeft(SelectedElement[0]);
            double T = Canvas.GetTop(SelectedElement[0]);
            double W = SelectedElement[0].WidthContent;
            double H = SelectedElement[0].HeightContent;
            ZentazoElementHAlign HA = ZentazoElementHAlign.Centro;
            ZentazoElementVAlign VA = ZentazoElementVAlign.Centro;
            // Centre modes work inside this rectangle: the whole canvas, or its left or right half
            // for CentroSinistra and CentroDestra; a 1000 px wide canvas gives (0,0,500,h) or
            // (500,0,500,h).
            Rect r = new Rect(0, 0, CVSParent.ActualWidth, CVSParent.ActualHeight);
            switch (align)
            {
                // NaN marks the coordinate each element keeps, so left/right moves only X and
                // top/bottom only Y; these modes need two or more elements because the reference
                // itself does not move.
                case ElementAlign.Sinistra:
                case ElementAlign.Destra:
                    {
                        T = double.NaN;
                        if (SelectedElement.Count == 1)
                        {
                            MessageBox.Show("Seleziona più elementi per questo allineamento");
                            return;
                        }
                    }
                    break;
                case ElementAlign.Basso:
                case ElementAlign.Alto:
                    {
                        L = double.NaN;
                        if (SelectedElement.Count == 1)
                        {
                            MessageBox.Show("Seleziona più elementi per questo allineamento");
                            return;
                        }
                    }
                    break;

                // Both coordinates NaN send the elements to Allinea below; HA or VA set to None
                // leaves that axis out. Centre modes accept a single element.
                case ElementAlign.CentroVericale:
                    {
                        L = double.NaN;
                        T = double.NaN;
                        HA = ZentazoElementHAlign.None;
                    }
                    break;
                case ElementAlign.CentroOrizzontale:
                    {
                        L = double.NaN;
                        T = double.NaN;
                        VA = ZentazoElementVAlign.None;
                    }
                    break;
                case ElementAlign.Centro:
                    {
                        L = double.NaN;
                        T = double.NaN;
                    }
                    break;
                case ElementAlign.CentroSinistra:
                    {
                        L = double.NaN;
                        T = double.NaN;
                        r = new Rect(0, 0, (r.Width / 2), r.Height);
                        break;
                    }
                case ElementAlign.CentroDestra:
                    {
                        L = double.NaN;
                        T = double.NaN;
                        r = new Rect((r.Width / 2), 0, (r.Width / 2), r.Height);
                        break;
                    }
            }
            foreach (ZentazoElement el in SelectedElement)
            {
                // Week and note elements are skipped; inner-locked elements move only when
                // BoxFotoUnLock is on.
                if (el.TypeElement != ZentazoElementType.WeekElement && el.TypeElement != ZentazoElementType.NoteElement)
                {
                    if (el.LockLayout != LockType.Inner || BoxFotoUnLock)
                    {
                        // ArrangePoint is added only after a centre alignment; edge alignments
                        // ignore it.
                        if (Double.IsNaN(L) && Double.IsNaN(T))
                        {
                            el.Allinea(HA, VA, r);
                            el.Position = new Point(el.Position.X + ArrangePoint.X, el.Position.Y + ArrangePoint.Y);
                            // With BoxFotoUnLock the element's placeholder follows it, so the two
                            // stay together.
                            if (BoxFotoUnLock)
                            {
                                if (el.GetSegnaposto() != null)
                                {
                                    el.GetSegnaposto().Position = el.Position;
                                }
                            }
                        }
                        else
                        {
                            double L1 = L;
                            double T1 = T;
                            if (Double.IsNaN(L)) { L1 = el.Position.X; }
                            // For Destra the left edge shifts by the width difference so the right
                            // edges match: a reference at L=100 with W=200 ends at 300, and an
                            // element 150 wide gets L1 = 100 - (150 - 200) = 150, ending at 300
                            // too. Basso does the same with heights on T1.
                            if (align == ElementAlign.Destra) { L1 -= (el.WidthContent - W); }
                            if (align == ElementAlign.Basso) { T1 -= (el.HeightContent - H); }
                            if (Double.IsNaN(T)) { T1 = el.Position.Y; }
                            el.Position = new Point(L1, T1);
                            if (BoxFotoUnLock)
                            {
                                if (el.GetSegnaposto() != null)
                                {
                                    el.GetSegnaposto().Position = el.Position;
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Aligns one element alone by making it the whole selection for the call; the selection is
        /// cleared afterwards rather than restored, and Clear does not reset IsSelected of the
        /// elements previously selected.
        /// </summary>
        public void AlignElement(ZentazoElement el, ElementAlign align, Point ArrangePoint)
        {
            SelectedElement.Clear();
            SelectedElement.Add(el);
            AlignElement(align, ArrangePoint);
            SelectedElement.Clear();
        }


        #endregion

        /// <summary>
        /// Runs once on a thread-pool thread after the last AttivaDirty; stopping first keeps the
        /// timer from firing again every 400 ms.
        /// </summary>
        private void time_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            time.Stop();
            RenderImageTimer();
       
        }

        #region Eventi Mouse
        /// <summary>
        /// Dashed guide lines shown by MoveLine when an edge snaps; created in the CVSParent
        /// setter.
        /// </summary>
        Line LineLeft { get; set; }
        Line LineRight { get; set; }
        Line LineTop { get; set; }
        Line LineBottom { get; set; }

        /// <summary>
        /// Assigning a canvas attaches the manager to it; most other members read CVSParent and
        /// assume it is set.
        /// </summary>
        public Canvas CVSParent
        {
            get
            {
                return _CVSParent;
            }
            set
            {
                // AllowDrop enables _CVSParent_Drop, ClipToBounds cuts elements at the page edge,
                // and Focusable lets the canvas receive KeyDown.
                _CVSParent = value;
                _CVSParent.AllowDrop = true;
                _CVSParent.ClipToBounds = true;
                _CVSParent.Focusable = true;
                // Each handler is removed before it is added, so assigning the same canvas twice
                // does not attach it twice.
                _CVSParent.PreviewMouseLeftButtonDown -= _CVSParent_PreviewMouseLeftButtonDown;
                _CVSParent.Drop -= _CVSParent_Drop;
                _CVSParent.PreviewMouseMove -= _CVSParent_PreviewMouseMove;
                _CVSParent.MouseRightButtonDown -= _CVSParent_MouseRightButtonDown;
                _CVSParent.PreviewMouseLeftButtonUp -= _CVSParent_PreviewMouseLeftButtonUp;
                _CVSParent.PreviewMouseMove += _CVSParent_PreviewMouseMove;
                _CVSParent.PreviewMouseLeftButtonUp += _CVSParent_PreviewMouseLeftButtonUp;
                _CVSParent.PreviewMouseLeftButtonDown += _CVSParent_PreviewMouseLeftButtonDown;
                _CVSParent.Drop += _CVSParent_Drop;
                _CVSParent.MouseRightButtonDown += _CVSParent_MouseRightButtonDown;
                _CVSParent.KeyDown += _CVSParent_KeyDown;
                // Undo history belongs to one canvas, so it is cleared and retargeted whenever the
                // canvas changes.
                UnRedoManager.clearUnRedo();
                UnRedoManager.Container = _CVSParent;





                // New guide lines are created and added on every assignment, tagged by side so
                // they can be found among the children.
                LineLeft = new Line();
                LineRight = new Line();
                LineTop = new Line();
                LineBottom = new Line();
                LineLeft.Tag = "LineLeft";
                LineRight.Tag = "LineRight";
                LineTop.Tag = "LineTop";
                LineBottom.Tag = "LineBottom";
                LineLeft.Fill = LineRight.Fill = LineTop.Fill = LineBottom.Fill = new SolidColorBrush(Colors.Transparent);
                LineLeft.Stroke = LineRight.Stroke = LineTop.Stroke = LineBottom.Stroke = new SolidColorBrush(Colors.Brown);
                // 1/zoomFactor keeps the lines about one screen pixel thick at the current zoom,
                // e.g. 0.5 canvas units at zoom 2.
                LineLeft.StrokeThickness = LineRight.StrokeThickness = LineTop.StrokeThickness = LineBottom.StrokeThickness = (1 / zoomFactor);
                LineLeft.StrokeDashArray = LineRight.StrokeDashArray = LineTop.StrokeDashArray = LineBottom.StrokeDashArray = new DoubleCollection() { 10 };
                LineLeft.StrokeDashCap = LineRight.StrokeDashCap = LineTop.StrokeDashCap = LineBottom.StrokeDashCap = System.Windows.Media.PenLineCap.Square;
                LineLeft.StrokeLineJoin = LineRight.StrokeLineJoin = LineTop.StrokeLineJoin = LineBottom.StrokeLineJoin = System.Windows.Media.PenLineJoin.Miter;
                LineLeft.SnapsToDevicePixels = LineRight.SnapsToDevicePixels = LineTop.SnapsToDevicePixels = LineBottom.SnapsToDevicePixels = true;


                timeAnchor = new DispatcherTimer();
                // Same 400 ms delay as the render debounce timer; the timer is only created here,
                // not started.
                timeAnchor.Interval = new TimeSpan(0, 0, 0, 0, 400);
                timeAnchor.Tick -= timeAnchor_Tick;
                timeAnchor.Tick += timeAnchor_Tick;
                _CVSParent.Children.Add(LineLeft);
                _CVSParent.Children.Add(LineRight);
                _CVSParent.Children.Add(LineTop);
                _CVSParent.Children.Add(LineBottom);
            }
        }

        bool inMove = false;
        public bool InMove { get => inMove; set => inMove = value; }

        /// <summary>
        /// Stops first so the delayed click fires once per start; with no stored element nothing
        /// happens.
        /// </summary>
        void timeAnchor_Tick(object sender, EventArgs e)
        {
            timeAnchor.Stop();
            if (timeAnchor.Tag != null)
            {
                ((ZentazoElement)timeAnchor.Tag).ClickMouseDown(null);
            }
        }
        /// <summary>
        /// Hides all guide lines and collapses them to the origin; MoveLine only ever makes lines
        /// visible, so this is what hides them again.
        /// </summary>
        public void ResetLine()
        {
            LineLeft.Visibility = LineRight.Visibility = LineTop.Visibility = LineBottom.Visibility = Visibility.Collapsed;
            LineLeft.X1 = LineRight.X1 = LineTop.X1 = LineBottom.X1 = 0;
            LineLeft.Y1 = LineRight.Y1 = LineTop.Y1 = LineBottom.Y1 = 0;
            LineLeft.X2 = LineRight.X2 = LineTop.X2 = LineBottom.X2 = 0;
            LineLeft.Y2 = LineRight.Y2 = LineTop.Y2 = LineBottom.Y2 = 0;
        }

        /// <summary>
        /// Edge relations tested by getElementi: Left, Top, Right and Bottom compare the same edge
        /// of both elements, LeftRight compares the candidate's right edge with the moved element's
        /// left edge, and RightLeft the candidate's left edge with its right edge. TopBottom and
        /// BottomTop apply no filter and make getElementi return null.
        /// </summary>
        enum PosLayout
        {
            Left,
            Top,
            Right,
            Bottom,
            LeftRight,
            RightLeft,
            TopBottom,
            BottomTop
        }

        /// <summary>
        /// Returns, as a new list, the candidates whose named edge lies within valuealign of the
        /// matching edge of el. Every candidate is cast to ZentazoElement, so listElements must
        /// contain only those.
        /// </summary>
        private List<FrameworkElement> getElementi(List<FrameworkElement> listElements, ZentazoElement el, PosLayout ly, double valuealign, bool orderbyalt)
        {
            List<FrameworkElement> BoxL = null;
            switch (ly)
            {
                case PosLayout.Left:
                    BoxL = listElements.Where(x => Math.Abs(((ZentazoElement)x).Position.X - el.Position.X) <= valuealign).ToList();
                    if (orderbyalt) { BoxL.OrderBy(x => ((ZentazoElement)x).Position.Y); } else { BoxL.OrderBy(x => Math.Abs(((ZentazoElement)x).Position.X - el.Position.X) <= valuealign); }
                    break;
                case PosLayout.Top:
                    // Only the top relation also requires Angle 0; the other relations accept
                    // rotated candidates.
                    BoxL = listElements.Where(x => ((ZentazoElement)x).Angle == 0 && Math.Abs(((ZentazoElement)x).Position.Y - el.Position.Y) <= valuealign).ToList();
                    if (orderbyalt) { BoxL.OrderBy(x => ((ZentazoElement)x).Position.X); } else { BoxL.OrderBy(x => Math.Abs(((ZentazoElement)x).Position.Y - el.Position.Y) <= valuealign); }
                    break;
                case PosLayout.Right:
                    BoxL = listElements.Where(x => Math.Abs((((ZentazoElement)x).Position.X + ((ZentazoElement)x).WidthContent) - (el.Position.X + el.WidthContent)) <= valuealign).ToList();
                    if (orderbyalt) { BoxL.OrderBy(x => ((ZentazoElement)x).Position.Y); } else { BoxL.OrderBy(x => Math.Abs((((ZentazoElement)x).Position.X + ((ZentazoElement)x).WidthContent) - (el.Position.X + el.WidthContent)) <= valuealign); }
                    break;
                case PosLayout.Bottom:
                    BoxL = listElements.Where(x => Math.Abs((((ZentazoElement)x).Position.Y + ((ZentazoElement)x).HeightContent) - (el.Position.Y + el.HeightContent)) <= valuealign).ToList();
                    if (orderbyalt) { BoxL.OrderBy(x => ((ZentazoElement)x).Position.X); } else { BoxL.OrderBy(x => Math.Abs((((ZentazoElement)x).Position.Y + ((ZentazoElement)x).HeightContent) - (el.Position.Y + el.HeightContent)) <= valuealign); }
                    break;
                case PosLayout.LeftRight:
                    // Example for LeftRight with valuealign 10: a candidate at X 100 and 200 wide
                    // ends at 300, so it matches an el whose left edge is anywhere from 290 to
                    // 310.
                    BoxL = listElements.Where(x => Math.Abs((((ZentazoElement)x).Position.X + ((ZentazoElement)x).WidthContent) - (el.Position.X)) <= valuealign).ToList();
                    if (orderbyalt) { BoxL.OrderBy(x => ((ZentazoElement)x).Position.Y); } else { BoxL.OrderBy(x => Math.Abs((((ZentazoElement)x).Position.X + ((ZentazoElement)x).WidthContent) - (el.Position.X)) <= valuealign); }
                    break;
                case PosLayout.RightLeft:
                    BoxL = listElements.Where(x => Math.Abs((((ZentazoElement)x).Position.X) - (el.Position.X + el.WidthContent)) <= valuealign).ToList();
                    if (orderbyalt) { BoxL.OrderBy(x => ((ZentazoElement)x).Position.Y); } else { BoxL.OrderBy(x => Math.Abs((((ZentazoElement)x).Position.X) - (el.Position.X + el.WidthContent)) <= valuealign); }
                    break;
                // No filter for these two relations; BoxL stays null and callers must not pass
                // them.
                case PosLayout.TopBottom:
                    break;
                case PosLayout.BottomTop:
                    break;
            }
            return BoxL;
        }
        /// <summary>
        /// Snap distance of 0.2 cm in pixels; at 300 DPI that is 0.2 * 300 / 2.54 ≈ 23.6 px.
        /// MoveLine recomputes it on every call, so changing it from outside lasts only until the
        /// next call.
        /// </summary>
        public double deltaAncora = 0.2 * DPIBase / 2.54;
        /// <summary>
        /// Result of the previous MoveLine call for each edge relation; a relation already snapped
        /// is not snapped again, only its guide line is shown.
        /// </summary>
        public bool AgganciatoLeft { get; set; }
        public bool AgganciatoTop { get; set; }
        public bool AgganciatoRight { get; set; }
        public bool AgganciatoBottom { get; set; }
        public bool AgganciatoLeftRight { get; set; }
        public bool AgganciatoRightLeft { get; set; }
        public bool AgganciatoTopBottom { get; set; }
        public bool AgganciatoBottomTop { get; set; }
        /// <summary>
        /// Snaps el to the edges of the other elements within deltaAncora, draws guide lines, and
        /// returns true when any snap moved it. All candidate lists come from the position el had
        /// on entry. The checks run top, bottom, left, left-to-right, right-to-left, right, so a
        /// later match on the same axis overrides an earlier one: bottom beats top, and right beats
        /// the three horizontal relations before it.
        /// </summary>
        public bool MoveLine(ZentazoElement el)
        {
            bool _move = false;
            deltaAncora = 0.2 * DPIBase / 2.54;
            // Remembers el for timeAnchor_Tick; the timer is not started here.
            timeAnchor.Tag = el;
            List<FrameworkElement> ListaZentazoElement = new List<FrameworkElement>();
            foreach (var c in _CVSParent.Children)
            {
                if (c is ZentazoElement)
                {
                    if (c != el)
                    {
                        ListaZentazoElement.Add((ZentazoElement)c);
                    }
                }
            }
            // Lines of relations that snapped in the previous call stay visible while el is still
            // attached.
            if (AgganciatoTop) { LineTop.Visibility = Visibility.Visible; }
            if (AgganciatoBottom) { LineBottom.Visibility = Visibility.Visible; }
            if (AgganciatoLeft) { LineLeft.Visibility = Visibility.Visible; }
            if (AgganciatoRight) { LineRight.Visibility = Visibility.Visible; }
            var BoxTop = getElementi(ListaZentazoElement, el, PosLayout.Top, deltaAncora, false);
            var BoxLeft = getElementi(ListaZentazoElement, el, PosLayout.Left, deltaAncora, false);
            var BoxRight = getElementi(ListaZentazoElement, el, PosLayout.Right, deltaAncora, false);
            var BoxBottom = getElementi(ListaZentazoElement, el, PosLayout.Bottom, deltaAncora, false);
            var BoxLeftRight = getElementi(ListaZentazoElement, el, PosLayout.LeftRight, deltaAncora, false);
            var BoxRightLeft = getElementi(ListaZentazoElement, el, PosLayout.RightLeft, deltaAncora, false);
            // Example at 300 DPI: el's top is 105 and another element's top is 100; the difference
            // 5 is within 23.6, so el moves to Y 100 and the top line is drawn at el's top.
            if (!AgganciatoTop)
            {
                if (BoxTop.Count > 0)
                {
                    _move = true;
                    LineTop.Visibility = Visibility.Visible;
                    el.Position = new Point(el.Position.X, ((ZentazoElement)BoxTop[0]).Position.Y);
                    // After the snap, only candidates within 1 px of the new top stay for the
                    // line; BoxTop[0] lies exactly on it, so the list does not become empty.
                    if (BoxTop.Count > 1) { BoxTop = getElementi(BoxTop, el, PosLayout.Top, 1, true); }
                    // The line spans from the first candidate's left edge to the last candidate's
                    // right edge and is widened to cover el when el lies outside that span.
                    LineTop.X2 = Canvas.GetLeft(BoxTop[BoxTop.Count - 1]) + ((ZentazoElement)BoxTop[BoxTop.Count - 1]).WidthContent;
                    LineTop.X1 = Canvas.GetLeft(BoxTop[0]);
                    if (Canvas.GetLeft(el) < LineTop.X1) { LineTop.X1 = Canvas.GetLeft(el); }
                    if (Canvas.GetLeft(el) > LineTop.X2) { LineTop.X2 = Canvas.GetLeft(el) + el.WidthContent; }
                    LineTop.Y1 = Canvas.GetTop(el);
                    LineTop.Y2 = Canvas.GetTop(el);
                }
            }
            if (!AgganciatoBottom)
            {
                if (BoxBottom.Count > 0)
                {
                    _move = true;
                    LineBottom.Visibility = Visibility.Visible;
                    // Bottom edges are matched: new top = candidate bottom minus el's height, e.g.
                    // a candidate at 50 with height 200 and an el of height 120 give a top of 130.
                    el.Position = new Point(el.Position.X, ((ZentazoElement)BoxBottom[0]).Position.Y + ((ZentazoElement)BoxBottom[0]).HeightContent - el.HeightContent);
                    if (BoxBottom.Count > 1) { BoxBottom = getElementi(BoxBottom, el, PosLayout.Bottom, 1, true); }
                    LineBottom.X2 = Canvas.GetLeft(BoxBottom[BoxBottom.Count - 1]) + ((ZentazoElement)BoxBottom[BoxBottom.Count - 1]).WidthContent;
                    LineBottom.X1 = Canvas.GetLeft(BoxBottom[0]);
                    if (Canvas.GetLeft(el) < LineBottom.X1) { LineBottom.X1 = Canvas.GetLeft(el); }
                    if (Canvas.GetLeft(el) > LineBottom.X2) { LineBottom.X2 = Canvas.GetLeft(el) + el.WidthContent; }
                    LineBottom.Y1 = Canvas.GetTop(el) + el.HeightContent;
                    LineBottom.Y2 = Canvas.GetTop(el) + el.HeightContent;
                }
            }
            if (!AgganciatoLeft)
            {
                if (BoxLeft.Count > 0)
                {
                    _move = true;
                    LineLeft.Visibility = Visibility.Visible;
                    el.Position = new Point(((ZentazoElement)BoxLeft[0]).Position.X, el.Position.Y);
                    if (BoxLeft.Count > 1) { BoxLeft = getElementi(BoxLeft, el, PosLayout.Left, 1, true); }
                    LineLeft.Y2 = Canvas.GetTop(BoxLeft[BoxLeft.Count - 1]) + ((ZentazoElement)BoxLeft[BoxLeft.Count - 1]).HeightContent;
                    LineLeft.Y1 = Canvas.GetTop(BoxLeft[0]);
                    if (Canvas.GetTop(el) < LineLeft.Y1) { LineLeft.Y1 = Canvas.GetTop(el); }
                    if (Canvas.GetTop(el) > LineLeft.Y2) { LineLeft.Y2 = Canvas.GetTop(el) + el.HeightContent; }
                    LineLeft.X1 = Canvas.GetLeft(el);
                    LineLeft.X2 = Canvas.GetLeft(el);
                }
            }
            if (!AgganciatoLeftRight)
            {
                if (BoxLeftRight.Count > 0)
                {
                    _move = true;
                    LineLeft.Visibility = Visibility.Visible;
                    // Places el just right of the candidate: its left edge becomes the candidate's
                    // right edge, and the left guide line is drawn along el's left edge.
                    el.Position = new Point(((ZentazoElement)BoxLeftRight[0]).Position.X + ((ZentazoElement)BoxLeftRight[0]).WidthContent, el.Position.Y);
                    LineLeft.Y2 = Canvas.GetTop(BoxLeftRight[0]);
                    LineLeft.Y1 = Canvas.GetTop(el);
                    if (BoxLeftRight.Count > 1) { BoxLeftRight = getElementi(BoxLeftRight, el, PosLayout.LeftRight, 1, true); }
                    LineLeft.Y2 = Canvas.GetTop(BoxLeftRight[BoxLeftRight.Count - 1]) + ((ZentazoElement)BoxLeftRight[BoxLeftRight.Count - 1]).HeightContent;
                    LineLeft.Y1 = Canvas.GetTop(BoxLeftRight[0]);
                    if (Canvas.GetTop(el) < LineLeft.Y1) { LineLeft.Y1 = Canvas.GetTop(el); }

                    if (Canvas.GetTop(el) > LineLeft.Y2) { LineLeft.Y2 = Canvas.GetTop(el) + el.HeightContent; }
                    LineLeft.X1 = Canvas.GetLeft(el);
                    LineLeft.X2 = Canvas.GetLeft(el);
                }
            }
            if (!AgganciatoRightLeft)
            {
                if (BoxRightLeft.Count > 0)
                {
                    _move = true;
                    LineRight.Visibility = Visibility.Visible;
                    // Places el just left of the candidate: its left edge becomes the candidate's
                    // left edge minus el's width.
                    el.Position = new Point(((ZentazoElement)BoxRightLeft[0]).Position.X - el.WidthContent, el.Position.Y);
                    LineRight.Y2 = Canvas.GetTop(BoxRightLeft[0]);
                    LineRight.Y1 = Canvas.GetTop(el);
                    if (BoxRightLeft.Count > 1) { BoxRightLeft = getElementi(BoxRightLeft, el, PosLayout.RightLeft, 1, true); }
                    LineRight.Y2 = Canvas.GetTop(BoxRightLeft[BoxRightLeft.Count - 1]) + ((ZentazoElement)BoxRightLeft[BoxRightLeft.Count - 1]).HeightContent;
                    LineRight.Y1 = Canvas.GetTop(BoxRightLeft[0]);
                    if (Canvas.GetTop(el) < LineRight.Y1) { LineRight.Y1 = Canvas.GetTop(el); }
                    if (Canvas.GetTop(el) > LineRight.Y2) { LineRight.Y2 = Canvas.GetTop(el) + el.HeightContent; }
                    LineRight.X1 = Canvas.GetLeft(el) + el.WidthContent;
                    LineRight.X2 = Canvas.GetLeft(el) + el.WidthContent;
                }
            }
            if (!AgganciatoRight)
            {
                if (BoxRight.Count > 0)
                {
                    _move = true;
                    LineRight.Visibility = Visibility.Visible;
                    // Right edges are matched: new left = candidate right edge minus el's width,
                    // e.g. candidate at 400, 100 wide, with an el 60 wide gives 440.
                    el.Position = new Point(((ZentazoElement)BoxRight[0]).Position.X + ((ZentazoElement)BoxRight[0]).WidthContent - el.WidthContent, el.Position.Y);
                    LineRight.Y2 = Canvas.GetTop(BoxRight[0]);
                    LineRight.Y1 = Canvas.GetTop(el);
                    if (BoxRight.Count > 1) { BoxRight = getElementi(BoxRight, el, PosLayout.Right, 1, true); }
                    LineRight.Y2 = Canvas.GetTop(BoxRight[BoxRight.Count - 1]) + ((ZentazoElement)BoxRight[BoxRight.Count - 1]).HeightContent;
                    LineRight.Y1 = Canvas.GetTop(BoxRight[0]);
                    if (Canvas.GetTop(el) < LineRight.Y1) { LineRight.Y1 = Canvas.GetTop(el); }
                    if (Canvas.GetTop(el) > LineRight.Y2) { LineRight.Y2 = Canvas.GetTop(el) + el.HeightContent; }
                    LineRight.X1 = Canvas.GetLeft(el) + el.WidthContent;
                    LineRight.X2 = Canvas.GetLeft(el) + el.WidthContent;
                }
            }
            // Flags now reflect this call's candidate lists, whether or not a snap was applied,
            // and decide which lines are visible; no line is hidden here, ResetLine does that.
            AgganciatoLeft = BoxLeft.Count > 0;
            AgganciatoTop = BoxTop.Count > 0;
            AgganciatoRight = BoxRight.Count > 0;
            AgganciatoBottom = BoxBottom.Count > 0;
            AgganciatoLeftRight = BoxLeftRight.Count > 0;
            AgganciatoRightLeft = BoxRightLeft.Count > 0;
            if (AgganciatoLeft || AgganciatoLeftRight) { LineLeft.Visibility = Visibility.Visible; }
            if (AgganciatoTop) { LineTop.Visibility = Visibility.Visible; }
            if (AgganciatoRight || AgganciatoRightLeft) { LineRight.Visibility = Visibility.Visible; }
            if (AgganciatoBottom) { LineBottom.Visibility = Visibility.Visible; }
            return _move;
        }
        #endregion

        /// <summary>
        /// A rubber-band drag is active while the canvas holds the mouse capture taken on the left
        /// press.
        /// </summary>
        private void _CVSParent_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (Mouse.Captured == CVSParent)
            {
                UpdateSelector(startPoint);
            }
        }

        /// <summary>
        /// Release ends the rubber band: elements under it are selected, the band is removed and
        /// the capture released.
        /// </summary>
        private void _CVSParent_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Mouse.Captured == CVSParent)
            {
                SelezionaElementi();
                CVSParent.Children.Remove(brdSelector);
                brdSelector = null;
                Mouse.Capture(null);
            }
        }

        /// <summary>
        /// Returns the first empty placeholder in child order, or null when every placeholder is
        /// filled.
        /// </summary>
        private ZentazoSegnaPosto GetSegnaPostoLibero()
        {
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoSegnaPosto && ((ZentazoSegnaPosto)c).Vuoto)
                {
                    return (ZentazoSegnaPosto)c;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds every element whose box intersects the rubber band to the selection; does nothing
        /// when no band exists.
        /// </summary>
        public void SelezionaElementi()
        {
            if (brdSelector == null) { return; }
            Rect areaSelezione = new Rect(new Point(Canvas.GetLeft(brdSelector), Canvas.GetTop(brdSelector)), Utility.SizeSafe(brdSelector.Width, brdSelector.Height));
            List<ZentazoElement> daSelezionare = new List<ZentazoElement>();
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoElement)
                {
                    Rect areaElemento = new Rect(((ZentazoElement)c).Position, Utility.SizeSafe(((ZentazoElement)c).WidthContent, ((ZentazoElement)c).HeightContent));
                    // Rect.Intersect returns Rect.Empty only when the rectangles do not touch, so
                    // an element that merely touches the band's edge is selected too.
                    if (Rect.Intersect(areaSelezione, areaElemento) != Rect.Empty)
                    {
                        daSelezionare.Add((ZentazoElement)c);
                    }
                }
            }
            // MultiSelector on during the loop lets each IsSelected add to the selection; it is
            // switched off right after so single clicks replace the selection again.
            MultiSelector = true;
            foreach (ZentazoElement el in daSelezionare)
            {
                el.IsSelected = true;
            }
            MultiSelector = false;
        }

        /// <summary>
        /// Selects every element the same way as SelezionaElementi, without an area test.
        /// </summary>
        public void SelectAll()
        {
            List<ZentazoElement> daSelezionare = new List<ZentazoElement>();
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoElement)
                {
                    daSelezionare.Add((ZentazoElement)c);
                }
            }
            MultiSelector = true;
            foreach (ZentazoElement el in daSelezionare)
            {
                el.IsSelected = true;
            }
            MultiSelector = false;
        }

        /// <summary>
        /// Unlocks the page: clears the static theme flags, which affects every manager, unlocks
        /// each element, and makes placeholders and their content hit-testable again.
        /// </summary>
        public void SbloccaAll()
        {
            IsTemaComposition = false;
            IsTemaLockato = false;
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoElement)
                {
                    ((ZentazoElement)c).Bloccato = false;
                }
                // The cast requires each placeholder's Content to be a Grid.
                if (c is ZentazoSegnaPosto)
                {
                    ((ZentazoSegnaPosto)c).IsHitTestVisible = true;
                    ((Grid)((ZentazoSegnaPosto)c).Content).IsHitTestVisible = true;
                }
            }
        }

        /// <summary>
        /// Reports an applied effect and then re-raises the selection event with the new effect
        /// list, so the host can refresh both.
        /// </summary>
        public void DropEffectEseguito(string s, ZentazoElement el, List<string> ListaEffetti)
        {
            if (OnDropEffect != null)
            {
                OnDropEffect(s);
            }
            if (OnSelectedElement != null)
            {
                OnSelectedElement(el, ListaEffetti);
            }
        }

        public void DeleteEffectEseguito(string s)
        {
            if (OnDeleteEffect != null)
            {
                OnDeleteEffect(s);
            }
        }

        public void RitagliaElemento(ZentazoElement el, object option)
        {
            if (OnRitagliaElement != null)
            {
                OnRitagliaElement(el, option);
            }
        }

        public void PersonalizzaCalendario(ZentazoElement el, object option)
        {
            if (OnPersonalizzaCalendarioClick != null)
            {
                OnPersonalizzaCalendarioClick(el, option);
            }
        }

        public void PersonalizzaDayCalendario(ZentazoElement el, object option)
        {
            if (OnPersonalizzaDayCalendarioClick != null)
            {
                OnPersonalizzaDayCalendarioClick(el, option);
            }
        }

        public void PersonalizzaBordo(ZentazoElement el, object option)
        {
            if (OnPersonalizzaBordoClick != null)
            {
                OnPersonalizzaBordoClick(el, option);
            }
        }

        /// <summary>
        /// Mirrors the image part of every selected element; h is selected first if it is not
        /// already part of the selection. tipoflip 0 acts on X, 1 on Y, 2 on both.
        /// </summary>
        public void FlipImages(ZentazoElement h, int tipoflip)
        {
            // Nothing happens without a selection, even for h.
            if (SelectedElement.Count == 0) { return; }
            if (!SelectedElement.Contains(h))
            {
                h.IsSelected = true;
            }
            for (int i = 0; i < SelectedElement.Count; i++)
            {
                Transform trasformazione = SelectedElement[i].GetElementoImage().RenderTransform;
                double scaleX = 1;
                double scaleY = 1;
                if (trasformazione is ScaleTransform)
                {
                    // An existing ScaleTransform is toggled: ScaleX 1 with tipoflip 0 gives -1,
                    // and a second call gives 1 again.
                    if (((ScaleTransform)trasformazione).ScaleX > 0)
                    {
                        if (tipoflip == 0 || tipoflip == 2) { scaleX = -1; }
                    }
                    else if (tipoflip == 0 || tipoflip == 2) { scaleX = 1; }
                    if (((ScaleTransform)trasformazione).ScaleY > 0)
                    {
                        if (tipoflip == 1 || tipoflip == 2) { scaleY = -1; }
                    }
                    else if (tipoflip == 1 || tipoflip == 2) { scaleY = 1; }
                }
                else
                {
                    if (tipoflip == 0 || tipoflip == 2) { scaleX = -1; }
                    if (tipoflip == 1 || tipoflip == 2) { scaleY = -1; }
                }
                // Any other transform is replaced by a new ScaleTransform centred on the image.
                SelectedElement[i].GetElementoImage().RenderTransformOrigin = new Point(0.5, 0.5);
                SelectedElement[i].GetElementoImage().RenderTransform = new ScaleTransform(scaleX, scaleY);
            }
        }

        public void ElementSelected(ZentazoElement el, List<string> ListaEffetti)
        {
            if (OnSelectedElement != null)
            {
                OnSelectedElement(el, ListaEffetti);
            }
        }

        public void EffectClick()
        {
            if (OnEffectClick != null)
            {
                OnEffectClick();
            }
        }

        public void ChangeTipoComposizione()
        {
            if (OnChangeTipoComposizione != null)
            {
                OnChangeTipoComposizione();
            }
        }

        /// <summary>
        /// Gives the element's text box hit-testing and focus before the host handles the action,
        /// then refreshes the element's calendar content.
        /// </summary>
        public void ExecuteAction(ZentazoElement Element, IActionExecute ActionExecute)
        {
            if (Element.GetElementoTesto() != null)
            {
                Element.GetElementoTesto().IsHitTestVisible = true;
                Element.GetElementoTesto().Focus();
            }
            if (OnActionExecute != null)
            {
                OnActionExecute(Element, ActionExecute);
            }
            Element.AggiornaDatario();
        }

        /// <summary>
        /// Removes the named effect, or the default "" name, from the principal family of every
        /// selected element.
        /// </summary>
        public void EliminaEffetto(string nome = "")
        {
            if (SelectedElement.Count == 0) { return; }
            for (int i = 0; i < SelectedElement.Count; i++)
            {
                SelectedElement[i].EliminaEffetto(nome, FxTool.DataModel.TagFxFamiglia.Principale);
            }
        }

        /// <summary>
        /// Reads the effect from the first selected element only; null when nothing is selected.
        /// </summary>
        public Effect GetEffettoSelezionato(string nome)
        {
            if (SelectedElement.Count == 0) { return null; }
            return SelectedElement[0].GetEffetto(nome);
        }

        /// <summary>
        /// Only clicks on the bare canvas open the menu; clicks on elements are left to the
        /// elements.
        /// </summary>
        private void _CVSParent_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source != CVSParent) { return; }
            if (CVSParent.Parent != null && CVSParent.Parent is Border && ((Border)CVSParent.Parent).ContextMenu != null)
            {
                // An open menu is closed and reopened, so each right click opens it afresh.
                if (((Border)CVSParent.Parent).ContextMenu.IsOpen)
                {
                    ((Border)CVSParent.Parent).ContextMenu.IsOpen = false;
                }
                ((Border)CVSParent.Parent).ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// First placeholder in child order, empty or not.
        /// </summary>
        public ZentazoSegnaPosto GetFirstSegnaposto()
        {
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoSegnaPosto)
                {
                    return (ZentazoSegnaPosto)c;
                }
            }
            return null;
        }

        /// <summary>
        /// Placeholders left over after pairing them with photo and photo-text elements: 5
        /// placeholders and 3 photos give 2, 3 placeholders and 5 photos give 0. It also sets
        /// Modified, and with it RicreaMiniatura, although nothing changes on the canvas.
        /// </summary>
        public int ContaSegnapostoVuoti()
        {
            List<ZentazoSegnaPosto> segnaposti = new List<ZentazoSegnaPosto>();
            List<ZentazoElement> fotoElementi = new List<ZentazoElement>();
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoSegnaPosto)
                {
                    segnaposti.Add((ZentazoSegnaPosto)c);
                }
                if (c is ZentazoElement)
                {
                    if (((ZentazoElement)c).TypeElement == ZentazoElementType.Foto || ((ZentazoElement)c).TypeElement == ZentazoElementType.FotoText)
                    {
                        fotoElementi.Add((ZentazoElement)c);
                    }
                }
            }
            Modified = true;
            if (fotoElementi.Count > segnaposti.Count) { return 0; }
            return Math.Abs(fotoElementi.Count - segnaposti.Count);
        }

        /// <summary>
        /// Same count, but photos whose KeyFile matches any element in Esclusioni are left out.
        /// </summary>
        public int ContaSegnapostoVuoti(List<ZentazoElement> Esclusioni)
        {
            List<ZentazoSegnaPosto> segnaposti = new List<ZentazoSegnaPosto>();
            List<ZentazoElement> fotoElementi = new List<ZentazoElement>();
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoSegnaPosto)
                {
                    segnaposti.Add((ZentazoSegnaPosto)c);
                }
                if (c is ZentazoElement)
                {
                    ZentazoElement el = (ZentazoElement)c;
                    if (el.TypeElement == ZentazoElementType.Foto || el.TypeElement == ZentazoElementType.FotoText)
                    {
                        // Exclusions are matched by KeyFile, not by object identity.
                        if (Esclusioni.Count(x => x.KeyFile == el.KeyFile) == 0)
                        {
                            fotoElementi.Add(el);
                        }
                    }
                }
            }
            Modified = true;
            if (fotoElementi.Count > segnaposti.Count) { return 0; }
            return Math.Abs(fotoElementi.Count - segnaposti.Count);
        }

        /// <summary>
        /// Takes the first photo that is not clip art, not multi-photo and not excluded, removes
        /// it, and re-adds it from its path and key through AggiungiElementoCopertinaPro with the
        /// layout, so it becomes a new element in the first empty placeholder, without the old
        /// element's other settings.
        /// </summary>
        public void LoadImgToSegnapostoEResetRotazione(List<ZentazoElement> Esclusioni)
        {
            List<ZentazoElement> fotoElementi = new List<ZentazoElement>();
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoElement)
                {
                    ZentazoElement el = (ZentazoElement)c;
                    if (el.TypeElement == ZentazoElementType.Foto || el.TypeElement == ZentazoElementType.FotoText)
                    {
                        // The fotoElementi.Count == 0 test keeps only the first match.
                        if (el.IdClipArt == 0 && !el.IsMultiFoto && Esclusioni.Count(x => x.KeyFile == el.KeyFile) == 0 && fotoElementi.Count == 0)
                        {
                            fotoElementi.Add(el);
                        }
                    }
                }
            }
            if (fotoElementi.Count == 0) { return; }
            ZentazoElement primo = fotoElementi[0];
            // The photo is removed before re-adding so its placeholder counts as empty when
            // GetSegnaPostoLibero looks for one.
            CVSParent.Children.Remove(primo);
            AggiungiElementoCopertinaPro(primo.PathSource, new Point(0, 0), primo.TypeElement, primo.KeyFile, true, "");
            Modified = true;
            LastIDFinalize = -100;
        }

        /// <summary>
        /// Pairs placeholders and photos in child order: the n-th placeholder receives the n-th
        /// photo that is neither clip art nor multi-photo. Extra photos keep their place.
        /// </summary>
        public void LoadImgToSegnaposto(bool solovuoti = false)
        {
            List<ZentazoSegnaPosto> segnaposti = new List<ZentazoSegnaPosto>();
            List<ZentazoElement> fotoElementi = new List<ZentazoElement>();
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoSegnaPosto)
                {
                    segnaposti.Add((ZentazoSegnaPosto)c);
                }
                if (c is ZentazoElement)
                {
                    if (((ZentazoElement)c).TypeElement == ZentazoElementType.Foto || ((ZentazoElement)c).TypeElement == ZentazoElementType.FotoText)
                    {
                        if (((ZentazoElement)c).IdClipArt == 0 && !((ZentazoElement)c).IsMultiFoto)
                        {
                            fotoElementi.Add((ZentazoElement)c);
                        }
                    }
                }
            }
            foreach (ZentazoSegnaPosto sp in segnaposti)
            {
                // Returns as soon as the photos run out, so extra placeholders stay empty.
                if (fotoElementi.Count == 0) { return; }
                ZentazoElement el = fotoElementi[0];
                fotoElementi.RemoveAt(0);
                el.Position = sp.Position;
                el.CopyFromSegnaPosto(sp, true, "");
            }
            Modified = true;
            LastIDFinalize = -100;
        }

        /// <summary>
        /// Places hel into the first placeholder in child order; the loop ends after one pairing
        /// because the list holds only hel.
        /// </summary>
        public void LoadHelementToSegnaposto(ZentazoElement hel)
        {
            List<ZentazoSegnaPosto> segnaposti = new List<ZentazoSegnaPosto>();
            List<ZentazoElement> fotoElementi = new List<ZentazoElement>() { hel };
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoSegnaPosto)
                {
                    segnaposti.Add((ZentazoSegnaPosto)c);
                }
            }
            foreach (ZentazoSegnaPosto sp in segnaposti)
            {
                if (fotoElementi.Count == 0) { return; }
                ZentazoElement el = fotoElementi[0];
                fotoElementi.RemoveAt(0);
                el.Position = sp.Position;
                el.CopyFromSegnaPosto(sp, true, "");
            }
            Modified = true;
            LastIDFinalize = -100;
        }

        /// <summary>
        /// Removes photos not linked to any placeholder (empty NomeSegnaposto) and reports each
        /// path separately through RichiamaDropElimina.
        /// </summary>
        public void EliminaFotoSenzaSegnaposto()
        {
            List<ZentazoElement> daEliminare = new List<ZentazoElement>();
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoElement)
                {
                    if (((ZentazoElement)c).TypeElement == ZentazoElementType.Foto || ((ZentazoElement)c).TypeElement == ZentazoElementType.FotoText)
                    {
                        if (((ZentazoElement)c).NomeSegnaposto == "")
                        {
                            daEliminare.Add((ZentazoElement)c);
                        }
                    }
                }
            }
            foreach (ZentazoElement el in daEliminare)
            {
                CVSParent.Children.Remove(el);
                RichiamaDropElimina(el.PathSource);
            }
            Modified = true;
            LastIDFinalize = -100;
        }

        public UnReDo UnRedoManager { get; set; }

        /// <summary>
        /// Handles drops whose data is a Dictionary&lt;string, List&lt;string[]&gt;&gt;; only the
        /// first key is read. Any other data shape or an empty dictionary ends the drop, and an
        /// exception during handling ends it silently.
        /// </summary>
        private void _CVSParent_Drop(object sender, DragEventArgs e)
        {
            Dictionary<string, List<string[]>> dati = null;
            try
            {
                dati = (Dictionary<string, List<string[]>>)e.Data.GetData(typeof(Dictionary<string, List<string[]>>));
            }
            catch
            {
                MessageBox.Show("Invalid element");
            }
            if (dati == null) { return; }
            if (dati.Keys.Count == 0) { return; }
            try
            {
                string chiave = dati.Keys.ToList()[0];
                // "fotos" entries: when v[0] == v[1] the entry is a single photo at v[1] with its
                // key in the last slot; otherwise it is a multi-photo with path v[0], preview
                // v[1], pixel size v[2] x v[3] and key v[4].
                if (chiave == "fotos")
                {
                    Point posizione = e.GetPosition(_CVSParent);
                    List<Point> punti = new List<Point>();
                    // Several photos are spread over a square grid from GetPointGrid; a single
                    // photo goes to the drop point.
                    if (dati["fotos"].Count > 1)
                    {
                        punti = GetPointGrid(dati["fotos"].Count);
                    }
                    else
                    {
                        punti.Add(posizione);
                    }
                    int indice = 0;
                    foreach (string[] v in dati["fotos"])
                    {
                        try
                        {
                            // Entries with one slot or fewer carry no path and are skipped; errors
                            // inside one entry are swallowed so the rest still get added.
                            if (v.Count() <= 1) { continue; }
                            string path = v[1];
                            posizione = punti[indice];
                            // A drop on a placeholder fills only that placeholder with the first
                            // usable entry and leaves the loop.
                            if (e.Source is ZentazoSegnaPosto)
                            {
                                if (v[0] == v[1])
                                {
                                    SegnaPostoToElemento(path, (ZentazoSegnaPosto)e.Source, v[2]);
                                }
                                else
                                {
                                    AggiungiMultiFoto(v[0], v[1], posizione, Utility.SizeSafe(Convert.ToDouble(v[2]), Convert.ToDouble(v[3])), v[4]);
                                }
                                break;
                            }
                            // Theme compositions without NoRatio accept photos only on
                            // placeholders; the drop ends here without raising OnDropExecute.
                            if (IsTemaComposition && !NoRatio) { return; }
                            if (punti.Count == 1)
                            {
                                if (v[0] == v[1])
                                {
                                    ZentazoElement nuovo = AggiungiElemento(path, posizione, ZentazoElementType.Foto, v[v.Length - 1]);
                                    // "~pyqrcode:" is 10 characters long, so Substring(10) keeps
                                    // the text after it as the QR-code content.
                                    if (v.Length >= 5 && v[4].StartsWith("~pyqrcode:"))
                                    {
                                        nuovo.TestoQRCode = v[4].Substring(10);
                                    }
                                }
                                else
                                {
                                    AggiungiMultiFoto(v[0], v[1], posizione, Utility.SizeSafe(Convert.ToDouble(v[2]), Convert.ToDouble(v[3])), v[4]);
                                }
                            }
                            else if (v[0] == v[1])
                            {
                                // For grid placement the last grid point, the extra one
                                // GetPointGrid appends, serves as the reference centre of the
                                // centred overload.
                                ZentazoElement nuovo = AggiungiElemento(path, posizione, punti[punti.Count - 1], true, ZentazoElementType.Foto, v[v.Length - 1]);
                                if (v.Length >= 5 && v[4].StartsWith("~pyqrcode:"))
                                {
                                    nuovo.TestoQRCode = v[4].Substring(10);
                                }
                            }
                            else
                            {
                                AggiungiMultiFoto(v[0], v[1], posizione, Utility.SizeSafe(Convert.ToDouble(v[2]), Convert.ToDouble(v[3])), v[4]);
                            }
                            indice++;
                        }
                        catch
                        {
                        }
                    }
                    if (OnDropExecute != null)
                    {
                        if (e.Source is ZentazoSegnaPosto)
                        {
                            // A placeholder drop reports only the first entry, matching the single
                            // element it added.
                            OnDropExecute(new DragInfoEventArgs(DragInfoType.Foto, new List<object>() { dati["fotos"][0] }));
                        }
                        else
                        {
                            OnDropExecute(new DragInfoEventArgs(DragInfoType.Foto, dati["fotos"].Select(x => x as Object).ToList()));
                        }
                    }
                }
                else if (chiave == "py:CTesto")
                {
                    // A text tool drop adds an empty text element at the drop point and raises no
                    // OnDropExecute.
                    AggiungiElemento("", e.GetPosition(_CVSParent), ZentazoElementType.Text, "");
                }
                else if (chiave == "fototesto")
                {
                    // Assumes the drop target is a placeholder; otherwise the cast throws and the
                    // outer catch ends the drop.
                    SegnaPostoToElemento(dati["fototesto"][0][0], (ZentazoSegnaPosto)e.Source, dati["fototesto"][0][2]);
                }
                else if (chiave == "py:FotoCop")
                {
                    Point posizione = e.GetPosition(_CVSParent);
                    // A drop onto a locked cover photo swaps its picture instead of adding an
                    // element, and no OnDropExecute is raised.
                    if (e.Source is ZentazoElement && ((ZentazoElement)e.Source).IsFotoCopertinaPro && ((ZentazoElement)e.Source).LockLayout != LockType.None)
                    {
                        ((ZentazoElement)e.Source).EseguiSwapFoto(dati);
                        return;
                    }
                    // Dropping on a placeholder uses the layout, so the cover photo goes into the
                    // first empty placeholder rather than under the cursor.
                    AggiungiElementoCopertinaPro(dati["py:FotoCop"][0][0].ToString(), posizione, ZentazoElementType.Foto, dati["py:FotoCop"][0][2].ToString(), e.Source is ZentazoSegnaPosto, "");
                    if (OnDropExecute != null)
                    {
                        OnDropExecute(new DragInfoEventArgs(DragInfoType.Foto, new List<object>()));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The helpers from here to RichiamaRotateFotoAdd let elements raise the manager's events
        /// without touching them directly.
        /// </summary>
        public void InvokeSelectionChanged(TextRange e)
        {
            if (OnSelectionChanged != null)
            {
                OnSelectionChanged(e);
            }
        }

        public void InvokeInfomarginiActive(bool sender)
        {
            if (OnInfoMarginiActive != null)
            {
                OnInfoMarginiActive(sender, new EventArgs());
            }
        }

        public void InvokeInfoZentazoElement(ZentazoElement sender)
        {
            if (OnInfoZentazoElement != null)
            {
                OnInfoZentazoElement(sender, new EventArgs());
            }
        }

        public void InvokeCambiaTestoMagico(ZentazoElement sender)
        {
            if (OnCambiaTestoMagico != null)
            {
                OnCambiaTestoMagico(sender, new EventArgs());
            }
        }

        public void InvokeCambiaQRCode(ZentazoElement sender)
        {
            if (OnCambiaQRcode != null)
            {
                OnCambiaQRcode(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Reports one removed photo in the [path, path] form that drop payloads use for single
        /// photos.
        /// </summary>
        public void RichiamaDropElimina(String path)
        {
            if (this.OnDeleteElement != null)
            {
                List<string[]> p = new List<string[]>();
                p.Add(new string[] { path, path });
                this.OnDeleteElement(new DragInfoEventArgs(DragInfoType.Foto, p.Select(x => x as Object).ToList()));
            }
        }

        /// <summary>
        /// Reports a rotation as two entries, the old path first and the new path second.
        /// </summary>
        public void RichiamaRotateFotoAdd(String pathold, String pathnew)
        {
            if (this.OnRotateFotoExecute != null)
            {
                List<string[]> p = new List<string[]>();
                p.Add(new string[] { pathold, pathold });
                List<DragInfoEventArgs> l = new List<DragInfoEventArgs>();
                l.Add(new DragInfoEventArgs(DragInfoType.Foto, p.Select(x => x as Object).ToList()));
                p = new List<string[]>();
                p.Add(new string[] { pathnew, pathnew });
                l.Add(new DragInfoEventArgs(DragInfoType.Foto, p.Select(x => x as Object).ToList()));
                this.OnRotateFotoExecute(l);
            }
        }

        /// <summary>
        /// Removes every spine text-path element; the matches are collected first because the child
        /// collection cannot change while it is being enumerated.
        /// </summary>
        public void EliminaDorso()
        {
            List<ZentazoElement> p = new List<ZentazoElement>();
            foreach (var v in CVSParent.Children)
            {
                if (v is ZentazoElement && ((ZentazoElement)v).TypeElement == ZentazoElementType.TextPathDorso)
                {
                    p.Add((ZentazoElement)v);
                }
            }
            foreach (ZentazoElement el in p)
            {
                CVSParent.Children.Remove(el);
            }

        }

        /// <summary>
        /// Removes every child, including placeholders and helper lines, and returns what was
        /// removed as pairs: ["foto", path] per photo and ["testo", plain text] per text element.
        /// With nonotifica false, OnDeleteElement receives the non-clip-art photo paths, and only
        /// when there is at least one.
        /// </summary>
        public List<String[]> EliminaAll(bool nonotifica = false)
        {
            List<string[]> res = new List<string[]>();
            List<UIElement> listEl = new List<UIElement>();
            foreach (UIElement el in CVSParent.Children)
            {
                listEl.Add(el);
            }
            foreach (UIElement el in listEl)
            {
                if (el is ZentazoElement)
                {
                    if (((ZentazoElement)el).TypeElement == ZentazoElementType.Foto)
                    {
                        res.Add(new string[] { "foto", ((ZentazoElement)el).PathSource });
                    }
                    if (((ZentazoElement)el).TypeElement == ZentazoElementType.Text)
                    {
                        // The range spans the whole document, so r.Text is the plain text of every
                        // paragraph.
                        TextRange r = new TextRange(((ZentazoElement)el).GetElementoTesto().Document.ContentStart, ((ZentazoElement)el).GetElementoTesto().Document.ContentEnd);
                        res.Add(new string[] { "testo", r.Text });
                    }
                }
                CVSParent.Children.Remove(el);
            }
            if (!nonotifica)
            {
                if (this.OnDeleteElement != null)
                {
                    List<string[]> p = new List<string[]>();
                    foreach (UIElement el in listEl)
                    {
                        if (el is ZentazoElement && ((ZentazoElement)el).TypeElement == ZentazoElementType.Foto && ((ZentazoElement)el).PathSource != "" && ((ZentazoElement)el).IdClipArt == 0)
                        {
                            p.Add(new string[] { ((ZentazoElement)el).PathSource, ((ZentazoElement)el).PathSource });
                        }
                    }
                    if (p.Count > 0)
                    { this.OnDeleteElement(new DragInfoEventArgs(DragInfoType.Foto, p.Select(x => x as Object).ToList())); }
                }
            }
            // selectedElement is emptied directly, without resetting IsSelected on the removed
            // elements.
            selectedElement.Clear();
            Keyboard.ClearFocus();
            return res;
        }



        /// <summary>
        /// Removes every element flagged LockElement, then clears the selection and keyboard focus.
        /// </summary>
        public void EliminaElementiLock()
        {
            List<ZentazoElement> p = new List<ZentazoElement>();
            foreach (var v in CVSParent.Children)
            {
                if (v is ZentazoElement && ((ZentazoElement)v).LockElement)
                {
                    p.Add((ZentazoElement)v);
                }
            }
            foreach (ZentazoElement el in p)
            {
                CVSParent.Children.Remove(el);
            }
            selectedElement.Clear();
            Keyboard.ClearFocus();
        }

        /// <summary>
        /// Removes every calendar element, then clears the selection and keyboard focus.
        /// </summary>
        public void EliminaDatari()
        {
            List<ZentazoElement> p = new List<ZentazoElement>();
            foreach (var v in CVSParent.Children)
            {
                if (v is ZentazoElement && ((ZentazoElement)v).TypeElement == ZentazoElementType.Datario)
                {
                    p.Add((ZentazoElement)v);
                }
            }
            foreach (ZentazoElement el in p)
            {
                CVSParent.Children.Remove(el);
            }
            selectedElement.Clear();
            Keyboard.ClearFocus();
        }

        /// <summary>
        /// Deletes the selected elements that may be deleted and records an undo step for each.
        /// Excluded: spine text paths, text in theme compositions, elements with LockElement, and
        /// clip art that is Bloccato.
        /// </summary>
        public void EliminaElementi()
        {
            List<ZentazoElement> p = new List<ZentazoElement>();
            foreach (ZentazoElement v in SelectedElement)
            {
                if (v != null && v.TypeElement != ZentazoElementType.TextPathDorso)
                {
                    if (!(ElementManager.IsTemaComposition && v.TypeElement == ZentazoElementType.Text))
                    {
                        if (v == null || v.LockElement == false)
                        {
                            if (v == null || (v.IdClipArt == 0 || (v.IdClipArt != 0 && !v.Bloccato)))
                            {
                                p.Add(v);
                                // An element with a NomeLink also takes its linked elements with
                                // it, found through GetElementiLinked.
                                if (v.NomeLink != "")
                                {
                                    foreach (ZentazoElement el in GetElementiLinked(v.NomeLink))
                                    {
                                        p.Add(el);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // IsSelected and NomeSegnaposto are reset before removal, so the removed element
            // leaves neither a selection entry nor a placeholder link behind.
            foreach (ZentazoElement el in p)
            {
                el.IsSelected = false;
                el.NomeSegnaposto = "";
                CVSParent.Children.Remove(el);
                // The Delete undo step is recorded after the element leaves the canvas.
                el.CreaUnDo(ActionType.Delete);
            }
            AnnullaSelezione();
            if (this.OnDeleteElement != null)
            {
                List<string[]> res = new List<string[]>();
                foreach (ZentazoElement el in p)
                {
                    if (el.PathSource != "" && el.IdClipArt == 0)
                    {
                        res.Add(new string[] { el.PathSource, el.PathSource });
                    }
                }
                // Clip art and elements without a source are not reported, and the event is
                // skipped when nothing is left to report.
                if (res.Count > 0)
                { this.OnDeleteElement(new DragInfoEventArgs(DragInfoType.Foto, res.Select(x => x as Object).ToList())); }
            }
            selectedElement.Clear();
            Keyboard.ClearFocus();
        }

        /// <summary>
        /// Removes every placeholder and returns whether there was at least one.
        /// </summary>
        public bool EliminaSoloSegnaposto()
        {
            bool eliminato = false;
            List<ZentazoSegnaPosto> p = new List<ZentazoSegnaPosto>();
            foreach (var v in CVSParent.Children)
            {
                if (v is ZentazoSegnaPosto)
                {
                    p.Add((ZentazoSegnaPosto)v);
                }
                if (!eliminato) { eliminato = (v is ZentazoSegnaPosto); }
            }
            foreach (ZentazoSegnaPosto el in p)
            {
                CVSParent.Children.Remove(el);
            }
            selectedElement.Clear();
            Keyboard.ClearFocus();

            return eliminato;
        }

        /// <summary>
        /// Shows or hides all placeholders; does nothing before a canvas is set.
        /// </summary>
        public void SetVisualizzaSegnaposto(Visibility visibility)
        {
            if (CVSParent == null) { return; }
            foreach (FrameworkElement p in CVSParent.Children)
            {
                if (p is ZentazoSegnaPosto)
                {
                    ((ZentazoSegnaPosto)p).Visibility = visibility;
                }
            }
        }

        /// <summary>
        /// Clears the page except the spine text path. In theme compositions only ZentazoElement
        /// children are removed, so placeholders and other helpers stay.
        /// </summary>
        public void EliminaAllElementi(bool richiamaondelete = true)
        {
            List<FrameworkElement> p = new List<FrameworkElement>();
            if (CVSParent == null) { return; }
            foreach (FrameworkElement v in CVSParent.Children)
            {
                p.Add(v);
            }
            foreach (FrameworkElement el in p)
            {
                if ((el is ZentazoElement && ((ZentazoElement)el).TypeElement == ZentazoElementType.TextPathDorso))
                {
                    //non cancello niente
                }
                else
                {
                    if (!ElementManager.IsTemaComposition || (!(el is ZentazoSegnaPosto) && (el is ZentazoElement)))
                    {
                        if (el is ZentazoElement)
                        {
                            ((ZentazoElement)el).IsSelected = false;
                            ((ZentazoElement)el).NomeSegnaposto = "";
                        }
                        CVSParent.Children.Remove(el);
                        // Each removed element records a Delete undo step.
                        if (el is ZentazoElement) { ((ZentazoElement)el).CreaUnDo(ActionType.Delete); }
                    }
                }
            }

            // The single & evaluates both sides; both must hold, as with &&. The event is raised
            // even with an empty list, and clip-art paths are included here.
            if (this.OnDeleteElement != null & richiamaondelete)
            {
                List<string[]> res = new List<string[]>();
                foreach (FrameworkElement el in p)
                {
                    if (el is ZentazoElement && ((ZentazoElement)el).PathSource != "")
                    {
                        res.Add(new string[] { ((ZentazoElement)el).PathSource, ((ZentazoElement)el).PathSource });
                    }
                }
                this.OnDeleteElement(new DragInfoEventArgs(DragInfoType.Foto, res.Select(x => x as Object).ToList()));
            }
            Keyboard.ClearFocus();
        }

        /// <summary>
        /// Clears one half of a spread. For the left area, children whose right edge lies left of
        /// the middle are skipped. The right edge is Canvas.Left plus the actual width; an unset
        /// Left is NaN, which fails the comparison, so those children are removed. Calendar, week,
        /// note and title elements are returned so the caller
        /// can place them again.
        /// </summary>
        public List<ZentazoElement> EliminaAllElementiPerArea(GraficheLayout area, bool richiamaondelete = true)
        {
            List<ZentazoElement> res = new List<ZentazoElement>();
            List<FrameworkElement> p = new List<FrameworkElement>();
            if (CVSParent == null) { return res; }
            foreach (FrameworkElement v in CVSParent.Children)
            {
                p.Add(v);
            }
            foreach (FrameworkElement el in p)
            {
                // Example with a canvas 1000 wide, middle 500: for LeftLayout a child at Left 100
                // and 300 wide ends at 400 and stays; for RightLayout a child at Left 600 stays
                // and one at Left 400 is removed.
                if (area == GraficheLayout.LeftLayout && (Canvas.GetLeft(el) + el.ActualWidth) < CVSParent.ActualWidth / 2)
                {
                    continue;
                }
                else if (area == GraficheLayout.RightLayout && (Canvas.GetLeft(el) > CVSParent.ActualWidth / 2))
                {
                    continue;
                }
                if (el is ZentazoElement)
                {
                    ((ZentazoElement)el).IsSelected = false;
                    ((ZentazoElement)el).NomeSegnaposto = "";
                }

                CVSParent.Children.Remove(el);
                if (el is ZentazoElement)
                {
                    switch (((ZentazoElement)el).TypeElement)
                    {
                        case ZentazoElementType.Datario:
                            res.Add((ZentazoElement)el);
                            break;
                        case ZentazoElementType.WeekElement:
                            res.Add((ZentazoElement)el);
                            break;
                        // continue moves on to the next child: spine and info text paths are
                        // removed but not returned.
                        case ZentazoElementType.TextPathDorso:
                            continue;
                        case ZentazoElementType.NoteElement:
                            res.Add((ZentazoElement)el);
                            break;
                        case ZentazoElementType.TextPathInfo:
                            continue;
                        case ZentazoElementType.TextPathTitle:
                            res.Add((ZentazoElement)el);
                            break;
                    }
                }
            }

            if (this.OnDeleteElement != null & richiamaondelete)
            {
                List<string[]> p1 = new List<string[]>();
                foreach (FrameworkElement el in p)
                {
                    if (el is ZentazoElement && ((ZentazoElement)el).PathSource != "")
                    {
                        p1.Add(new string[] { ((ZentazoElement)el).PathSource, ((ZentazoElement)el).PathSource });
                    }
                }
                this.OnDeleteElement(new DragInfoEventArgs(DragInfoType.Foto, p1.Select(x => x as Object).ToList()));
            }

            Keyboard.ClearFocus();
            return res;
        }

        /// <summary>
        /// Removes everything except placeholders, including helper lines and the rubber band,
        /// records undo for elements, and reports their paths.
        /// </summary>
        public void EliminaAllZentazoElement()
        {
            List<FrameworkElement> p = new List<FrameworkElement>();
            if (CVSParent == null) { return; }
            foreach (FrameworkElement v in CVSParent.Children)
            {
                if (!(v is ZentazoSegnaPosto))
                {
                    p.Add(v);
                }
            }
            foreach (FrameworkElement el in p)
            {
                if (el is ZentazoElement)
                {
                    ((ZentazoElement)el).IsSelected = false;
                    ((ZentazoElement)el).NomeSegnaposto = "";
                }
                CVSParent.Children.Remove(el);
                if (el is ZentazoElement) { ((ZentazoElement)el).CreaUnDo(ActionType.Delete); }
            }

            if (this.OnDeleteElement != null)
            {
                List<string[]> res = new List<string[]>();
                foreach (FrameworkElement el in p)
                {
                    if (el is ZentazoElement && ((ZentazoElement)el).PathSource != "")
                    {
                        res.Add(new string[] { ((ZentazoElement)el).PathSource, ((ZentazoElement)el).PathSource });
                    }
                }
                this.OnDeleteElement(new DragInfoEventArgs(DragInfoType.Foto, res.Select(x => x as Object).ToList()));
            }
            Keyboard.ClearFocus();
        }

        /// <summary>
        /// Removes only cover photos, with undo but without notifying the host.
        /// </summary>
        public void EliminaFotoCopertinaPro()
        {
            List<FrameworkElement> p = new List<FrameworkElement>();
            if (CVSParent == null) { return; }
            foreach (FrameworkElement v in CVSParent.Children)
            {
                if (!(v is ZentazoSegnaPosto))
                {
                    p.Add(v);
                }
            }
            foreach (FrameworkElement el in p)
            {
                if (el is ZentazoElement && ((ZentazoElement)el).IsFotoCopertinaPro)
                {
                    ((ZentazoElement)el).IsSelected = false;
                    ((ZentazoElement)el).NomeSegnaposto = "";
                    CVSParent.Children.Remove(el);
                    ((ZentazoElement)el).CreaUnDo(ActionType.Delete);
                }
            }
        }

        /// <summary>
        /// Rubber-band anchor, stored on the left press and read while the mouse moves.
        /// </summary>
        Point startPoint = new Point(0, 0);

        /// <summary>
        /// A press on the bare canvas starts a rubber-band selection: the selection is cleared, the
        /// start point stored, a DragSelector added and the mouse captured by the canvas, so move
        /// and release come back here; subscribers are told that no element is selected.
        /// </summary>
        private void _CVSParent_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source == sender)
            {
                AnnullaSelezione();
                startPoint = e.GetPosition(e.Source as IInputElement);
                brdSelector = new DragSelector();
                CVSParent.Children.Add(brdSelector);
                Mouse.Capture(e.Source as IInputElement);
                ElementSelected(null, null);
                return;
            }
            // A press on an already selected element deselects it and marks the event handled so
            // the element does not process the same click.
            if (e.OriginalSource is ZentazoElement && ((ZentazoElement)e.Source).IsSelected)
            {
                ((ZentazoElement)e.Source).IsSelected = false;
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// In-process clipboard: filled by CopiaElementi, consumed and then cleared by
        /// IncollaElementi.
        /// </summary>
        ObservableCollection<ZentazoElement> ElementiCopiati = new ObservableCollection<ZentazoElement>();
        /// <summary>
        /// Builds unattached copies of the selected elements, skipping locked ones and spine text,
        /// and copies look, size, source and text. Only a fixed marker string goes to the system
        /// clipboard; the copies stay in ElementiCopiati.
        /// </summary>
        public void CopiaElementi(bool first = false)
        {
            ElementiCopiati.Clear();
            foreach (ZentazoElement el in SelectedElement)
            {
                if (!el.LockElement && el.TypeElement != ZentazoElementType.TextPathDorso)
                {
                    ZentazoElement h = new ZentazoElement(this);
                    // The copy sits 10 px right and down from the original, so a paste does not
                    // cover it exactly.
                    h.Position = new Point(el.Position.X + 10, el.Position.Y + 10);
                    h.OpacityMask = el.OpacityMask;
                    h.GetElementoImage().Effect = el.GetElementoImage().Effect;
                    h.TagFxApplicato = el.TagFxApplicato;
                    h.PathCornice = el.PathCornice;
                    h.PathMaschera = el.PathMaschera;
                    h.Angle = el.Angle;
                    h.WidthContent = el.WidthContent;
                    h.HeightContent = el.HeightContent;
                    h.WidthPxReali = el.WidthPxReali;
                    h.HeightPxReali = el.HeightPxReali;
                    h.PathSource = el.PathSource;
                    h.TypeElement = el.TypeElement;
                    h.IsMultiFoto = el.IsMultiFoto;
                    h.IdClipArt = el.IdClipArt;
                    h.SetText(el.GetText());
                    h.CopiaBordo(el);
                    ((FrameworkElement)h.GetElementoImage().Parent).Effect = ((FrameworkElement)el.GetElementoImage().Parent).Effect;
                    ElementiCopiati.Add(h);
                    // first stops after the first element actually copied; locked elements before
                    // it are skipped, not counted.
                    if (first) { break; }
                }
            }
            Clipboard.SetData(DataFormats.Xaml, "{Elements}ænull");
        }

        /// <summary>
        /// Adds each copy as a new element at the copy's position, 10 px off the original. With
        /// solofx only the look of the copies (mask, effect, frame, border) is applied to every
        /// selected element, and with several copies the last one applied wins. ElementiCopiati is
        /// cleared at the end, so each copy can be pasted once.
        /// </summary>
        public void IncollaElementi(bool solofx = false)
        {
            if (!solofx)
            {
                List<object> res = new List<object>();
                foreach (ZentazoElement el in ElementiCopiati)
                {
                    ZentazoElement hNuovo = AggiungiElemento(el.IsMultiFoto, Utility.SizeSafe(el.WidthPxReali, el.HeightPxReali), el.PathSource, el.Position, el.TypeElement, el.KeyFile);
                    hNuovo.IdClipArt = el.IdClipArt;
                    if (hNuovo.PathSource != "")
                    {
                        // Photos are resized to fit the copied box while keeping their own aspect
                        // ratio: a real size of 4000 x 3000 into a 200 x 200 box scales by
                        // min(0.05, 0.067) = 0.05, giving 200 x 150.
                        Size sizeNew = Proporziona(Utility.SizeSafe(hNuovo.WidthPxReali, hNuovo.HeightPxReali), el.WidthContent, el.HeightContent);
                        hNuovo.WidthContent = sizeNew.Width;
                        hNuovo.HeightContent = sizeNew.Height;
                    }
                    else
                    {
                        hNuovo.WidthContent = el.WidthContent;
                        hNuovo.HeightContent = el.HeightContent;
                    }
                    hNuovo.OpacityMask = el.OpacityMask;
                    hNuovo.GetElementoImage().Effect = el.GetElementoImage().Effect;
                    hNuovo.TagFxApplicato = el.TagFxApplicato;
                    hNuovo.PathCornice = el.PathCornice;
                    hNuovo.PathMaschera = el.PathMaschera;
                    hNuovo.ShowResetEffect();
                    hNuovo.SetText(el.GetText());
                    hNuovo.Angle = el.Angle;
                    // The image is re-rendered once the copied settings are in place.
                    hNuovo.DirtySource(false);
                    ((FrameworkElement)hNuovo.GetElementoImage().Parent).Effect = ((FrameworkElement)el.GetElementoImage().Parent).Effect;
                    hNuovo.CopiaBordo(el);
                    hNuovo.Modified = true;
                    res.Add(new string[] { el.PathSource, el.PathSource });
                }
                // Every pasted element is reported in [path, path] form, elements without a source
                // included.
                if (this.OnDropExecute != null)
                {
                    this.OnDropExecute(new DragInfoEventArgs(DragInfoType.Foto, res));
                }
            }
            else
            {
                foreach (ZentazoElement el in ElementiCopiati)
                {
                    foreach (ZentazoElement hNuovo in SelectedElement)
                    {
                        hNuovo.OpacityMask = el.OpacityMask;
                        hNuovo.GetElementoImage().Effect = el.GetElementoImage().Effect;
                        hNuovo.TagFxApplicato = el.TagFxApplicato;
                        hNuovo.PathCornice = el.PathCornice;
                        hNuovo.PathMaschera = el.PathMaschera;
                        hNuovo.ShowResetEffect();
                        ((FrameworkElement)hNuovo.GetElementoImage().Parent).Effect = ((FrameworkElement)el.GetElementoImage().Parent).Effect;
                        hNuovo.CopiaBordo(el);
                        hNuovo.Modified = true;
                    }
                }
            }
            ElementiCopiati.Clear();
        }

        /// <summary>
        /// Reports one added photo in the same form as a drop and discards any pending copies.
        /// </summary>
        public void RichiamaDropInsert(String path)
        {
            List<object> res = new List<object>();
            res.Add(new string[] { path, path });

            if (this.OnDropExecute != null)
            {
                this.OnDropExecute(new DragInfoEventArgs(DragInfoType.Foto, res));
            }
            ElementiCopiati.Clear();
        }

        /// <summary>
        /// Copies first because EliminaElementi clears the selection the copy is made from.
        /// </summary>
        public void TagliaElementi()
        {
            CopiaElementi();
            EliminaElementi();
        }

        /// <summary>
        /// True while copies are waiting to be pasted.
        /// </summary>
        public bool CanPaste()
        {
            return ElementiCopiati.Count > 0;
        }

        ObservableCollection<ZentazoElement> selectedElement = new ObservableCollection<ZentazoElement>();

        public ObservableCollection<ZentazoElement> SelectedElement
        {
            get
            {
                return selectedElement;
            }
        }

        /// <summary>
        /// Restarting the timer postpones the re-render until 400 ms after the last call.
        /// </summary>
        public void AttivaDirty()
        {
            time.Stop();
            time.Start();
      
        }

        /// <summary>
        /// Runs on the timer's thread, so each DirtySource call is queued to the canvas dispatcher
        /// at Background priority instead of being made directly.
        /// </summary>
        private void RenderImageTimer()
        {
            foreach (var el in selectedElement)
            {
                CVSParent.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    el.DirtySource(false);
                }
                ));
            }
        }


        /// <summary>
        /// Returns the n x n cell centres for the smallest n with n*n ≥ foto, column by column,
        /// plus one extra point at the end. The grid covers n*130/zoomFactor px each way, capped at
        /// the canvas size. Example: 5 photos give n = 3; at zoom 1 on a large canvas the cells are
        /// 130 px and the points run (65,65), (65,195), (65,325), (195,65) and so on.
        /// </summary>
        public List<Point> GetPointGrid(int foto)
        {
            int n = 1;
            while (Math.Pow(n, 2) < foto)
            {
                n += 1;
            }
            double Width = Math.Min(n * (130 / zoomFactor), CVSParent.ActualWidth);
            double Height = Math.Min(n * (130 / zoomFactor), CVSParent.ActualHeight);
            List<Point> pt = new List<Point>();
            if (n > 0)
            {
                Width = Width / n;
                Height = Height / n;
                for (int i = 0; i < n; i++)
                {
                    for (int j = 0; j < n; j++)
                    {
                        pt.Add(new Point(i * Width + Width / 2, j * Height + Height / 2));
                    }
                }
            }
            // The extra last point is the centre of the first cell, (65,65) in the example;
            // _CVSParent_Drop passes it as Center when placing a grid.
            pt.Add(new Point(Width / 2, Height / 2));
            return pt;
        }

        /// <summary>
        /// Empties the selection by always taking the first entry and turning IsSelected off.
        /// </summary>
        public void AnnullaSelezione()
        {
            int nEl = 0;
            while (SelectedElement.Count > 0)
            {
                ZentazoElement el = SelectedElement[nEl];

                if (el != null)
                {
                    SelectedElement[nEl].IsSelected = false;
                }
                // The Contains check avoids removing an entry twice when turning IsSelected off
                // has already taken it out; null entries are removed without that call.
                if (SelectedElement.Contains(el))
                {
                    SelectedElement.Remove(el);
                }
            }

            // Focus returns to the canvas so its KeyDown handler keeps receiving keys.
            Keyboard.ClearFocus();
            Keyboard.Focus(CVSParent);

        }

        /// <summary>
        /// Applies the shape source to every element and hides every placeholder.
        /// </summary>
        public void ImpostaFormaCanvas()
        {
            foreach (object el in CVSParent.Children)
            {
                if (el is ZentazoElement)
                {
                    ((ZentazoElement)el).ImpostaSourceForma();
                }
                else if (el is ZentazoSegnaPosto)
                {
                    ((ZentazoSegnaPosto)el).Visibility = Visibility.Collapsed;
                }
            }
        }

        #region Selezione Rubberband
        /// <summary>
        /// Stretches the rubber band between the anchor and the current mouse position.
        /// </summary>
        private void UpdateSelector(Point pt1)
        {
            double x, y, width, height;
            Point pt2 = Mouse.GetPosition(CVSParent);
            // Corners are normalised so width and height stay positive: start (100,100) and mouse
            // (40,160) give x 40, width 60, y 100, height 60.
            if (pt2.X < pt1.X) { x = pt2.X; width = pt1.X - pt2.X; } else { x = pt1.X; width = pt2.X - pt1.X; }
            if (pt2.Y < pt1.Y) { y = pt2.Y; height = pt1.Y - pt2.Y; } else { y = pt1.Y; height = pt2.Y - pt1.Y; }
            Canvas.SetLeft(brdSelector, x);
            Canvas.SetTop(brdSelector, y);
            brdSelector.Width = width;
            brdSelector.Height = height;
            // Z-index just above the 1073741822 limit that GetNextZindex ignores, so the band
            // stays above elements added later.
            Panel.SetZIndex(brdSelector, 1073741823);
        }
        #endregion



        /// <summary>
        /// Paths of photo and photo-text elements, excluding multi-photos; noclipart also leaves
        /// out clip art. Duplicates are kept.
        /// </summary>
        public List<string> CountFoto(bool noclipart = false)
        {
            List<string> TotaleFoto = new List<string>();
            foreach (object el in CVSParent.Children)
            {
                if (el is ZentazoElement)
                {
                    ZentazoElement htel = (ZentazoElement)el;
                    if ((htel.TypeElement == ZentazoElementType.Foto || htel.TypeElement == ZentazoElementType.FotoText) && !htel.IsMultiFoto)
                    {
                        if (!noclipart) { TotaleFoto.Add(htel.PathSource); } else { if (htel.IdClipArt == 0) { TotaleFoto.Add(htel.PathSource); } }
                    }
                }
            }
            return TotaleFoto;
        }

        /// <summary>
        /// True when any element on the page has one of the listed types.
        /// </summary>
        public bool IsWizardCompiled(List<ZentazoElementType> ls)
        {
            foreach (object el in CVSParent.Children)
            {
                if (el is ZentazoElement)
                {
                    ZentazoElement htel = (ZentazoElement)el;
                    if (ls.Contains(htel.TypeElement)) { return true; }
                }
            }
            return false;
        }

        /// <summary>
        /// Counts placeholders; CountItem below counts ZentazoElement children the same way.
        /// </summary>
        public int CountSegnaposto()
        {
            int TotaleFoto = 0;
            foreach (object el in CVSParent.Children)
            {
                if (el is ZentazoSegnaPosto) { TotaleFoto += 1; };
            }
            return TotaleFoto;
        }

        public bool ExistDatario()
        {
            foreach (object el in CVSParent.Children)
            {
                if (el is ZentazoElement)
                {
                    ZentazoElement htel = (ZentazoElement)el;
                    if (htel.TypeElement == ZentazoElementType.Datario) { return true; }
                }
            }
            return false;
        }

        /// <summary>
        /// Re-initialises text and spine text-path elements, passing true to InitElement.
        /// </summary>
        public void InitTextElements()
        {
            foreach (object el in CVSParent.Children)
            {
                if (el is ZentazoElement)
                {
                    if ((el as ZentazoElement).TypeElement == ZentazoElementType.Text || (el as ZentazoElement).TypeElement==ZentazoElementType.TextPathDorso)
                    {
                        (el as ZentazoElement).InitElement(true);
                    }
                }
            }
            
        }

        public int CountItem()
        {
            int TotaleFoto = 0;
            foreach (object el in CVSParent.Children)
            {
                if (el is ZentazoElement) { TotaleFoto += 1; };
            }
            return TotaleFoto;
        }

        /// <summary>
        /// First spine text-path element in child order, or null; GetTextTitle does the same for
        /// the title.
        /// </summary>
        public ZentazoElement GetTestoDorso()
        {
            foreach (object el in CVSParent.Children)
            {
                if (el is ZentazoElement)
                {
                    ZentazoElement htel = (ZentazoElement)el;
                    if (htel.TypeElement == ZentazoElementType.TextPathDorso) { return htel; }
                }
            }
            return null;

        }

        public ZentazoElement GetTextTitle()
        {
            foreach (object el in CVSParent.Children)
            {
                if (el is ZentazoElement)
                {
                    ZentazoElement htel = (ZentazoElement)el;
                    if (htel.TypeElement == ZentazoElementType.TextPathTitle) { return htel; }
                }
            }
            return null;

        }

        /// <summary>
        /// Detaches the page from its layout: every element loses its placeholder link, and
        /// placeholders plus empty text elements are removed. Options clear frames and masks of
        /// photos and set all angles except the spine's to 0.
        /// </summary>
        public void ResetLayOut(bool resetangle = false, bool resertcornice = false)
        {
            List<UIElement> p = new List<UIElement>();
            foreach (var v in CVSParent.Children)
            {
                if (v is ZentazoSegnaPosto) { p.Add((ZentazoSegnaPosto)v); }
                else if (v is ZentazoElement)
                {
                    ZentazoElement el = ((ZentazoElement)v);
                    // Frame and mask are cleared both by ID and by path, and the image's opacity
                    // mask is dropped.
                    if (el.TypeElement == ZentazoElementType.Foto && resertcornice == true)
                    {
                        el.IdGrafica = 0;
                        el.IdMaschera = 0;
                        el.PathCornice = "";
                        el.PathMaschera = "";
                        el.CorniceAttiva = false;
                        el.GetElementoImage().OpacityMask = null;
                    }
                    el.NomeSegnaposto = "";
                    if (el.TypeElement == ZentazoElementType.Text && el.TestoAssente()) { p.Add(el); }
                    if (el.TypeElement != ZentazoElementType.TextPathDorso)
                    {
                        if (resetangle) { el.SetAngle(0); }
                    }
                }
            }
            foreach (UIElement el in p)
            {
                CVSParent.Children.Remove(el);
            }
        }

        /// <summary>
        /// Creates a photo element on placeholder SP and takes size and settings from it through
        /// CopyFromSegnaPosto; returns null without changes when SP is null.
        /// </summary>
        public ZentazoElement SegnaPostoToElemento(String FilePath, ZentazoSegnaPosto SP, string KeyFile)
        {
            if (SP == null) return null;

            ZentazoElement nElemento = new ZentazoElement(this) { PathSource = FilePath, Position = SP.Position, KeyFile = KeyFile };
            // The Z-index equals the number of children before this one is added.
            Panel.SetZIndex(nElemento, CVSParent.Children.Count);
            nElemento.Modified = true;
            nElemento.InitElement();
            Modified = true;
            LastIDFinalize = -100;
            CVSParent.Children.Add(nElemento);
            // Position goes to the origin and then to the target, so the final assignment is a
            // change of value unless the target is the origin; the same pair of assignments recurs
            // in the creation methods below.
            nElemento.Position = new Point(0, 0);
            nElemento.Position = SP.Position;
            nElemento.CreaUnDo(ActionType.Insert);
            nElemento.CopyFromSegnaPosto(SP);
            return nElemento;
        }

        /// <summary>
        /// Collects the frame, mask and clip-art IDs in use (zero means none, duplicates are kept)
        /// and requests them from sync in one call, skipping the call when the list is empty.
        /// </summary>
        public void SincronizzaGrafiche(ISyncManager sync)
        {
            List<int> Richieste = new List<int>();
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoElement)
                {
                    if (((ZentazoElement)c).IdGrafica != 0)
                    {
                        Richieste.Add(((ZentazoElement)c).IdGrafica);
                    }
                    if (((ZentazoElement)c).IdMaschera != 0)
                    {
                        Richieste.Add(((ZentazoElement)c).IdMaschera);
                    }
                    if (((ZentazoElement)c).IdClipArt != 0)
                    {
                        Richieste.Add(((ZentazoElement)c).IdClipArt);
                    }
                }
            }
            if (Richieste.Count > 0)
            {
                sync.GetGrafiche(Richieste);
            }
        }

        /// <summary>
        /// Applies the local paths that sync returns for each element's graphic IDs.
        /// </summary>
        public void UpdateGrafiche(ISyncManager sync)
        {
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoElement)
                {
                    string path = "";
                    string pathMk = "";
                    // For a mask ID the mask path is cleared and set only when a mask path comes
                    // back.
                    if (((ZentazoElement)c).IdMaschera != 0)
                    {
                        sync.GetGraficaPath(((ZentazoElement)c).IdMaschera, out path, out pathMk);
                        ((ZentazoElement)c).PathMaschera = "";
                        if (pathMk != "") { ((ZentazoElement)c).PathMaschera = pathMk; }
                    }
                    // A frame ID sets the frame and may set the mask too; it runs after the mask
                    // step, so a frame's mask replaces the one from IdMaschera.
                    if (((ZentazoElement)c).IdGrafica != 0)
                    {
                        sync.GetGraficaPath(((ZentazoElement)c).IdGrafica, out path, out pathMk);
                        ((ZentazoElement)c).PathCornice = "";
                        if (path != "") { ((ZentazoElement)c).PathCornice = path; }
                        if (pathMk != "") { ((ZentazoElement)c).PathMaschera = pathMk; }
                    }
                    // Clip art gets its source replaced when a path comes back and is reloaded
                    // either way.
                    if (((ZentazoElement)c).IdClipArt != 0)
                    {
                        path = "";
                        pathMk = "";
                        sync.GetGraficaPath(((ZentazoElement)c).IdClipArt, out path, out pathMk);                        
                        if (path != "") { ((ZentazoElement)c).PathSource = path; }
                        ((ZentazoElement)c).ImpostaSource(false);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a multi-photo, whose preview (FilePathShow) and real pixel size differ from the
        /// source file.
        /// </summary>
        public ZentazoElement AggiungiMultiFoto(String FilePath, String FilePathShow, Point Position, Size size, String Key)
        {
            ZentazoElement nElemento = new ZentazoElement(this);
            nElemento.IsMultiFoto = true;
            nElemento.PathSource = FilePath;
            nElemento.PathShow = FilePathShow;
            nElemento.Position = Position;
            nElemento.TypeElement = ZentazoElementType.Foto;
            nElemento.WidthPxReali = size.Width;
            nElemento.HeightPxReali = size.Height;
            nElemento.KeyFile = Key;
            nElemento.InitElement();
            Modified = true;
            CVSParent.Children.Add(nElemento);
            // Z-index comes after the element is added; GetNextZindex counts the new child too,
            // but its Z-index is still 0 at that point, so the result does not change.
            Panel.SetZIndex(nElemento,GetNextZindex());
            nElemento.CreaUnDo(ActionType.Insert);
            nElemento.Position = new Point(0, 0);
            nElemento.Position = Position;
            LastIDFinalize = -100;
            return nElemento;
        }

        /// <summary>
        /// Builds an element but does not add it to CVSParent; it becomes visible only when the
        /// caller adds it. For Datario, FilePath carries the calendar data string instead of a
        /// path.
        /// </summary>
        public ZentazoElement CreaElemento(String FilePath, Point Position, ZentazoElementType Type)
        {
            String Dati = "";
            if (Type == ZentazoElementType.Datario)
            {
                Dati = FilePath;
                FilePath = "";
            }
            ZentazoElement nElemento = new ZentazoElement(this) { PathSource = FilePath, Position = Position, TypeElement = Type };
            nElemento.InitElement();
            if (Type == ZentazoElementType.Text)
            {
                // Unlike the AggiungiElemento overloads, TextInfo.Dimensione is set only when
                // TextInfo is created.
                if(TextInfo==null)
                {
                    TextInfo = new InfoTesto();
                    TextInfo.Dimensione = StoredFont.Size/ZoomFactor;
                    TextInfo.Allineamento = System.Windows.TextAlignment.Left;
                }
                nElemento.InitText(System.Windows.Documents.Block.TextAlignmentProperty, TextInfo.Allineamento);
            }
            Modified = true;
            LastIDFinalize = -100;
            nElemento.CreaUnDo(ActionType.Insert);
            nElemento.Position = new Point(0, 0);
            nElemento.Position = Position;
            if (Type == ZentazoElementType.Text)
            {
                // Default text box of 12 cm x 3 cm in pixels, about 1417 x 354 at 300 DPI, raised
                // to the element's minimum and kept inside AreaInner: a box starting left of or
                // above it moves 5 px inside its corner, and one overflowing it is shortened to
                // end 20 px before the edge. AreaInner.Right 1000 with X 900 gives width 1000 -
                // 920 = 80.
                nElemento.WidthContent = 12 * DPIBase / 2.54;
                nElemento.HeightContent = 3 * DPIBase / 2.54;
                if (nElemento.HeightContent < nElemento.GetSizeMin().Height) { nElemento.HeightContent = nElemento.GetSizeMin().Height; }
                if (nElemento.WidthContent < nElemento.GetSizeMin().Width) { nElemento.WidthContent = nElemento.GetSizeMin().Width; }
                if (nElemento.Position.X < AreaInner.Left || nElemento.Position.Y < AreaInner.Top)
                {
                    nElemento.Position = new Point(AreaInner.Location.X + 5, AreaInner.Location.Y + 5);
                }
                if ((nElemento.Position.X + nElemento.WidthContent) > AreaInner.Right)
                {
                    nElemento.WidthContent = AreaInner.Right - (nElemento.Position.X + 20);
                }
                if ((nElemento.Position.Y + nElemento.HeightContent) > AreaInner.Bottom)
                {
                    nElemento.HeightContent = AreaInner.Bottom - (nElemento.Position.Y + 20);
                }
            }
            // Calendar data is ';'-separated: fields 0-2 are integers, field 3 indexes the values
            // of TipoNotazione, field 4 is a layout code that also picks the box size, field 5 a
            // boolean; at least six fields are needed.
            if (Dati != "")
            {
                nElemento.WidthContent = 330;
                if (Dati.Split(';')[4] == "0")
                {
                    nElemento.HeightContent = 200;
                }
                else if (Dati.Split(';')[4] == "2")
                {
                    nElemento.WidthContent = 930;
                    nElemento.HeightContent = 104;  
                }
                else if (Dati.Split(';')[4] == "3" || Dati.Split(';')[4] == "HVN5")
                {
                    nElemento.WidthContent = 100;
                    nElemento.HeightContent = 685;                 
                }
                else
                {
                    nElemento.HeightContent = 330;
                }
                nElemento.InitDatario(Convert.ToInt32(Dati.Split(';')[0]), Convert.ToInt32(Dati.Split(';')[1]), Convert.ToInt32(Dati.Split(';')[2]), (TipoNotazione)Enum.GetValues(typeof(TipoNotazione)).GetValue(Convert.ToInt32(Dati.Split(';')[3])), Dati.Split(';')[4], Convert.ToBoolean(Dati.Split(';')[5]));
            }
            return nElemento;
        }

        /// <summary>
        /// Height defaults to a quarter of the width: w 400 gives h 100.
        /// </summary>
        public ZentazoElement AggiungiTextPath(String testo, Point Position, ZentazoElementType Type, double spessore, int TemaDatario, double w)
        {
            return AggiungiTextPath(testo, Position, Type, spessore, TemaDatario, w, (w / 4));
        }

        public ZentazoElement AggiungiTextPath(String testo, Point Position, ZentazoElementType Type, double spessore, int TemaDatario, double w, double h)
        {
            return AggiungiTextPath(testo, Position, Type, spessore, TemaDatario, w, h, 0);
        }

        /// <summary>
        /// A TextInfo request becomes a Text element; the shorter overloads pass typetextpath 0.
        /// </summary>
        public ZentazoElement AggiungiTextPath(String testo, Point Position, ZentazoElementType Type, double spessore, int TemaDatario, double w, double h,int typetextpath)
        {
            ZentazoElementType TypeL1 = Type;
            if (Type == ZentazoElementType.TextInfo) { TypeL1 = ZentazoElementType.Text; }
            ZentazoElement nElemento = new ZentazoElement(this) { PathSource = "", Position = Position, TypeElement = TypeL1 };
            nElemento.InitElement();
            nElemento.WidthContent = w;
            nElemento.HeightContent = h;
            nElemento.InitTextPath(testo, spessore, TemaDatario, typetextpath);
            Modified = true;
            LastIDFinalize = -100;
            CVSParent.Children.Add(nElemento);
            Panel.SetZIndex(nElemento, GetNextZindex());
            nElemento.CreaUnDo(ActionType.Insert);
            nElemento.Position = new Point(0, 0);
            nElemento.Position = Position;
            return nElemento;
        }

        /// <summary>
        /// Styled variant: font, colours and horizontal alignment are passed to InitTextPath
        /// instead of a calendar theme.
        /// </summary>
        public ZentazoElement AggiungiTextPath(String testo, Point Position, ZentazoElementType Type, double spessore, FontFamily font, double w, double h, Brush background, Brush forecolor, AlignmentX align)
        {
            ZentazoElementType TypeL1 = Type;
            if (Type == ZentazoElementType.TextInfo) { TypeL1 = ZentazoElementType.Text; }
            ZentazoElement nElemento = new ZentazoElement(this) { PathSource = "", Position = Position, TypeElement = TypeL1 };
            nElemento.InitElement();
            nElemento.WidthContent = w;
            nElemento.HeightContent = h;
            nElemento.InitTextPath(testo, spessore, background, forecolor, font, 1, align);
            Modified = true;
            LastIDFinalize = -100;
            CVSParent.Children.Add(nElemento);
            Panel.SetZIndex(nElemento, GetNextZindex());
            nElemento.CreaUnDo(ActionType.Insert);
            nElemento.Position = new Point(0, 0);
            nElemento.Position = Position;
            return nElemento;
        }

        /// <summary>
        /// Overload used by paste: the pixel size applies only to multi-photos. For Datario and
        /// WeekElement, FilePath carries a data string, and both kinds go through the calendar
        /// sizing and InitDatario below.
        /// </summary>
        public ZentazoElement AggiungiElemento(Boolean isMultifoto, Size Pxsize, String FilePath, Point Position, ZentazoElementType Type, String key)
        {
            String Dati = "";
            if (Type == ZentazoElementType.Datario)
            {
                Dati = FilePath;
                FilePath = "";
            }
            else if (Type == ZentazoElementType.WeekElement)
            {
                Dati = FilePath;
                FilePath = "";
            }
            ZentazoElementType TypeL1 = Type;
            if (Type == ZentazoElementType.TextInfo) { TypeL1 = ZentazoElementType.Text; }
            ZentazoElement nElemento = new ZentazoElement(this) { PathSource = FilePath, Position = Position, TypeElement = TypeL1 };
            // The pixel size is set before InitElement so initialisation already sees it.
            nElemento.IsMultiFoto = isMultifoto;
            if (nElemento.IsMultiFoto)
            {
                nElemento.WidthPxReali = Pxsize.Width;
                nElemento.HeightPxReali = Pxsize.Height;
            }
            nElemento.InitElement();
            if (Type == ZentazoElementType.Text)
            {
                nElemento.WidthContent = 12 * DPIBase / 2.54;
                nElemento.HeightContent = 3 * DPIBase / 2.54;
                if (nElemento.HeightContent < nElemento.GetSizeMin().Height) { nElemento.HeightContent = nElemento.GetSizeMin().Height; }
                if (nElemento.WidthContent < nElemento.GetSizeMin().Width) { nElemento.WidthContent = nElemento.GetSizeMin().Width; }
                if (TextInfo == null)
                {
                    TextInfo = new InfoTesto();
                    TextInfo.Dimensione = StoredFont.Size / ZoomFactor;
                    TextInfo.Allineamento = System.Windows.TextAlignment.Left;
                }
                nElemento.InitText(System.Windows.Documents.Block.TextAlignmentProperty, TextInfo.Allineamento);
            }

            Modified = true;
            LastIDFinalize = -100;
            CVSParent.Children.Add(nElemento);
            Panel.SetZIndex(nElemento, GetNextZindex());
            nElemento.CreaUnDo(ActionType.Insert);
            nElemento.Position = new Point(0, 0);
            nElemento.Position = Position;
            if (Type == ZentazoElementType.Text)
            {
                if (nElemento.Position.X < AreaInner.Left || nElemento.Position.Y < AreaInner.Top)
                {
                    nElemento.Position = new Point(AreaInner.Location.X + 5, AreaInner.Location.Y + 5);
                }
                if ((nElemento.Position.X + nElemento.WidthContent) > AreaInner.Right)
                {
                    nElemento.WidthContent = AreaInner.Right - (nElemento.Position.X + 20);
                }
                if ((nElemento.Position.Y + nElemento.HeightContent) > AreaInner.Bottom)
                {
                    nElemento.HeightContent = AreaInner.Bottom - (nElemento.Position.Y + 20);
                }
            }
            // Box sizes by layout code: "0" 330 x 200, "2" 930 x 104, "3" and "HVN5" 100 x 685,
            // "5" half the canvas width by its full height, anything else 330 x 330.
            if (Dati != "")
            {
                nElemento.WidthContent = 330;
                if (Dati.Split(';')[4] == "0")
                {
                    nElemento.HeightContent = 200;
                }
                else if (Dati.Split(';')[4] == "2")
                {
                    nElemento.WidthContent = 930;
                    nElemento.HeightContent = 104;
                }
                else if (Dati.Split(';')[4] == "3" || Dati.Split(';')[4] == "HVN5")
                {
                    nElemento.WidthContent = 100;
                    nElemento.HeightContent = 685;
                }
                else if (Dati.Split(';')[4] == "5" || Dati.Split(';')[4] == "HVN5")
                {
                    nElemento.WidthContent = CVSParent.ActualWidth / 2;
                    nElemento.HeightContent = CVSParent.ActualHeight;
                }
                else
                {
                    nElemento.HeightContent = 330;
                }
                nElemento.InitDatario(Convert.ToInt32(Dati.Split(';')[0]), Convert.ToInt32(Dati.Split(';')[1]), Convert.ToInt32(Dati.Split(';')[2]), (TipoNotazione)Enum.GetValues(typeof(TipoNotazione)).GetValue(Convert.ToInt32(Dati.Split(';')[3])), Dati.Split(';')[4], Convert.ToBoolean(Dati.Split(';')[5]));
            }

            // The new element becomes LastZentazoElement for the host.
            LastZentazoElement = nElemento;

            return nElemento;
        }

        /// <summary>
        /// Adds clip art; IDClipArt is parsed with Convert.ToInt32, so null gives 0 and non-numeric
        /// text throws.
        /// </summary>
        public ZentazoElement AggiungiElementoClipArt(String FilePath, Point Position, ZentazoElementType Type, String IDClipArt, String key)
        {
            if (key == null) { key = ""; }
            ZentazoElementType TypeL1 = Type;
            ZentazoElement nElemento = new ZentazoElement(this) { IdClipArt = Convert.ToInt32(IDClipArt), PathSource = FilePath, Position = Position, TypeElement = TypeL1 };
            nElemento.IsMultiFoto = false;

            nElemento.KeyFile = key;
            nElemento.InitElement();
            Modified = true;
            LastIDFinalize = -100;
            CVSParent.Children.Add(nElemento);
            // The Z-index is 1000 above the next free one, so clip art sits above elements added
            // later through GetNextZindex until their indices pass it.
            Panel.SetZIndex(nElemento, GetNextZindex()+1000);
            nElemento.CreaUnDo(ActionType.Insert);
            nElemento.Position = new Point(0, 0);
            nElemento.Position = Position;
            LastZentazoElement = nElemento;
            return nElemento;
        }

        /// <summary>
        /// Next free Z-index for a new element.
        /// </summary>
        public int GetNextZindex()
        {
            int maxZ = 0;
            foreach (var c in CVSParent.Children)
            {
                // Children at 1073741822 or above (the rubber band) are ignored, and a negative
                // maximum counts as 0, so placeholders at -10000+n do not lower the result.
                // Z-indices -9998, 3, 7 and 1073741823 give 8; a page with only placeholders gives
                // 1.
                if (Panel.GetZIndex((UIElement)c) < 1073741822)
                {
                    maxZ = maxZ < Panel.GetZIndex((UIElement)c) ? Panel.GetZIndex((UIElement)c) : maxZ;
                }
            }
            if (maxZ < 0)
            {
                maxZ = 0;
            }
            return maxZ + 1;
        }

        /// <summary>
        /// Main creation path that most other add methods call. For Datario, WeekElement and
        /// NoteElement, FilePath carries a ';'-separated data string instead of a path. Text gets
        /// the default 12 x 3 cm box kept inside AreaInner, as in CreaElemento.
        /// </summary>
        public ZentazoElement AggiungiElemento(String FilePath, Point Position, ZentazoElementType Type, String key = "")
        {
            string Dati = "";
            if (key == null) { key = ""; }
            // A path starting with "~web:Conversion" skips InitElement.
            bool isweb = FilePath.StartsWith("~web:Conversion");
            if ((Type == ZentazoElementType.Datario) || (Type == ZentazoElementType.WeekElement) || (Type == ZentazoElementType.NoteElement))
            {
                Dati = FilePath;
                FilePath = "";
            }
            ZentazoElementType TypeL1 = Type;
            if (Type == ZentazoElementType.TextInfo) { TypeL1 = ZentazoElementType.Text; }
            ZentazoElement nElemento = new ZentazoElement(this) { PathSource = FilePath, Position = Position, TypeElement = TypeL1};
            // A photo counts as multi-photo when a file with the same name and a ".tmb" extension
            // exists next to it: "a\b.jpg" checks "a\b.tmb".
            nElemento.IsMultiFoto = File.Exists(System.IO.Path.ChangeExtension(FilePath, ".tmb"));
            nElemento.KeyFile = key;
            if (!isweb)
            {
                nElemento.InitElement();
            }
            if (Type == ZentazoElementType.Text)
            {
                nElemento.WidthContent = 12 * DPIBase / 2.54;
                nElemento.HeightContent = 3 * DPIBase / 2.54;
                if (nElemento.HeightContent < nElemento.GetSizeMin().Height) { nElemento.HeightContent = nElemento.GetSizeMin().Height; }
                if (nElemento.WidthContent < nElemento.GetSizeMin().Width) { nElemento.WidthContent = nElemento.GetSizeMin().Width; }
                if (TextInfo == null)
                {
                    TextInfo = new InfoTesto();
                    TextInfo.Allineamento = System.Windows.TextAlignment.Left;
                }
                // The text size is refreshed from StoredFont on every call, so each new text uses
                // the latest stored font size at the current zoom.
                TextInfo.Dimensione = StoredFont.Size / ZoomFactor; 
                nElemento.InitText(System.Windows.Documents.Block.TextAlignmentProperty, TextInfo.Allineamento);
            }
            Modified = true;

            LastIDFinalize = -100;
            CVSParent.Children.Add(nElemento);
            Panel.SetZIndex(nElemento, GetNextZindex());
            nElemento.CreaUnDo(ActionType.Insert);
            nElemento.Position = new Point(0, 0);
            nElemento.Position = Position;
            if (Type == ZentazoElementType.Text)
            {
                if (nElemento.Position.X < AreaInner.Left || nElemento.Position.Y < AreaInner.Top)
                {
                    nElemento.Position = new Point(AreaInner.Location.X + 5, AreaInner.Location.Y + 5);
                }
                if ((nElemento.Position.X + nElemento.WidthContent) > AreaInner.Right)
                {
                    nElemento.WidthContent = AreaInner.Right - (nElemento.Position.X + 20);
                }
                if ((nElemento.Position.Y + nElemento.HeightContent) > AreaInner.Bottom)
                {
                    nElemento.HeightContent = AreaInner.Bottom - (nElemento.Position.Y + 20);
                }
            }
            if (Type == ZentazoElementType.Datario)
            {
                if (Dati != "")
                {
                    nElemento.WidthContent = 330;
                    // Box sizes by layout code (field 4): "0", "HVN1" and "HVN9" give 330 x 200;
                    // "2" 930 x 74; "HVN3" 930 x 104; "3" and "HVN5" 100 x 685; any other 330 x
                    // 330.
                    if (Dati.Split(';')[4] == "0" || Dati.Split(';')[4] == "HVN1" || Dati.Split(';')[4] == "HVN9")
                    {
                        nElemento.HeightContent = 200;
                    }
                    else if (Dati.Split(';')[4] == "2")
                    {
                        nElemento.WidthContent = 930;
                        nElemento.HeightContent = 74;
                    }
                    else if (Dati.Split(';')[4] == "HVN3")
                    {
                        nElemento.WidthContent = 930;
                        nElemento.HeightContent = 104;
                    }
                    else if (Dati.Split(';')[4] == "3" || Dati.Split(';')[4] == "HVN5")
                    {
                        nElemento.WidthContent = 100;
                        nElemento.HeightContent = 685;
                    }
                    else
                    {
                        nElemento.HeightContent = 330;
                    }
                    nElemento.InitDatario(Convert.ToInt32(Dati.Split(';')[0]), Convert.ToInt32(Dati.Split(';')[1]), Convert.ToInt32(Dati.Split(';')[2]), (TipoNotazione)Enum.GetValues(typeof(TipoNotazione)).GetValue(Convert.ToInt32(Dati.Split(';')[3])), Dati.Split(';')[4], Convert.ToBoolean(Dati.Split(';')[5]));
                }
            }
            // A week element covers the whole canvas; fields 0-2 of its data are integers.
            if (Type == ZentazoElementType.WeekElement)
            {
                nElemento.WidthContent = CVSParent.ActualWidth;
                nElemento.HeightContent = CVSParent.ActualHeight;
                nElemento.SetWeekElement(Convert.ToInt32(Dati.Split(';')[0]), Convert.ToInt32(Dati.Split(';')[1]), Convert.ToInt32(Dati.Split(';')[2]));
            }

            if (Type == ZentazoElementType.NoteElement)
            {
                nElemento.WidthContent = CVSParent.ActualWidth / 2;
                nElemento.HeightContent = CVSParent.ActualHeight / 2;
                nElemento.SetNoteElement(Convert.ToInt32(Dati.Split(';')[0]), Convert.ToDouble(Dati.Split(';')[1]), Convert.ToInt32(Dati.Split(';')[2]), Dati.Split(';')[3]);
            }
            LastZentazoElement = nElemento;
            return nElemento;
        }

        /// <summary>
        /// Stores one text property into StoredFont for later new texts; unknown properties are
        /// ignored.
        /// </summary>
        public static void SetStoredFont(DependencyProperty SetProperty, object value)
        {
            try
            {
                if (SetProperty == TextElement.FontSizeProperty)
                {
                    StoredFont.Size = (double)value;
                    return;
                }
                // A value of the wrong type makes the cast throw, which the empty catch swallows.
                if (SetProperty == TextElement.FontWeightProperty) { StoredFont.Bold = ((FontWeight)value) == FontWeights.Bold; return; }
                if (SetProperty == TextElement.FontStyleProperty) { StoredFont.Italic = ((FontStyle)value) == FontStyles.Italic; return; }
                if (SetProperty == Inline.TextDecorationsProperty) { StoredFont.Underline = ((TextDecorationCollection)value) == TextDecorations.Underline; return; }
                if (SetProperty == TextElement.FontFamilyProperty) { StoredFont.FontFamily = (FontFamily)value; return; }
            }
            catch
            {

            }
        }

        /// <summary>
        /// With usaLayout the new element goes into the first empty placeholder and takes its
        /// settings; with none free it stays at Position.
        /// </summary>
        public ZentazoElement AggiungiElemento(String FilePath, Point Position, ZentazoElementType Type, String key, bool usaLayout)
        {
            ZentazoElement hel = AggiungiElemento(FilePath, Position, Type, key);
            hel.Position = new Point(0, 0);
            hel.Position = Position;
            if (usaLayout)
            {
                ZentazoSegnaPosto segnapost = GetSegnaPostoLibero();
                if (segnapost != null)
                {
                    hel.Position = segnapost.Position;
                    hel.CopyFromSegnaPosto(segnapost);
                }
            }
            return hel;
        }

        /// <summary>
        /// Same as the usaLayout overload, but the element stays hidden and a wait cursor shows
        /// while it is moved into the placeholder; position goes to CopyFromSegnaPosto, and the
        /// element is flagged IsFotoFaceOff with ShowInfo(false).
        /// </summary>
        public ZentazoElement AggiungiElementoFaceoff(String FilePath, Point Position, ZentazoElementType Type, String key, bool usaLayout, string position)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            ZentazoElement hel = AggiungiElemento(FilePath, Position, Type, key);
            hel.Visibility = Visibility.Hidden;
            hel.Position = new Point(0, 0);
            hel.Position = Position;
            if (usaLayout)
            {
                ZentazoSegnaPosto segnapost = GetSegnaPostoLibero();
                if (segnapost != null)
                {
                    hel.Position = segnapost.Position;
                    hel.CopyFromSegnaPosto(segnapost, true, position);
                }
            }
            hel.Visibility = Visibility.Visible;
            hel.IsFotoFaceOff = true;
            hel.ShowInfo(false);
            System.Windows.Input.Mouse.OverrideCursor = null;
            return hel;
        }

        /// <summary>
        /// Cover-photo twin of AggiungiElementoFaceoff: same steps, but flagged IsFotoCopertinaPro
        /// with ShowInfo(true).
        /// </summary>
        public ZentazoElement AggiungiElementoCopertinaPro(String FilePath, Point Position, ZentazoElementType Type, String key, bool usaLayout, string position)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            ZentazoElement hel = AggiungiElemento(FilePath, Position, Type, key);
            hel.Visibility = Visibility.Hidden;
            hel.Position = new Point(0, 0);
            hel.Position = Position;
            if (usaLayout)
            {
                ZentazoSegnaPosto segnapost = GetSegnaPostoLibero();
                if (segnapost != null)
                {
                    hel.Position = segnapost.Position;
                    hel.CopyFromSegnaPosto(segnapost, true, position);
                }
            }
            hel.Visibility = Visibility.Visible;
            hel.IsFotoCopertinaPro = true;
            hel.ShowInfo(true);
            System.Windows.Input.Mouse.OverrideCursor = null;
            return hel;
        }

        /// <summary>
        /// With centrato, the element is centred on Position and then pushed by half the offset
        /// between the canvas centre and Center. The vertical pass keeps the X set by the
        /// horizontal pass.
        /// </summary>
        public ZentazoElement AggiungiElemento(String FilePath, Point Position, Point Center, bool centrato, ZentazoElementType Type, String key)
        {
            ZentazoElement hel = AggiungiElemento(FilePath, Position, Type, key);
            hel.Position = new Point(0, 0);
            hel.Position = Position;
            Point CenterActual = new Point(CVSParent.ActualWidth / 2, CVSParent.ActualHeight / 2);
            if (centrato)
            {
                // Example on a 1000 x 800 canvas (centre 500, 400) with Position (100,100), Center
                // (65,65) and a 200 x 100 element: centring gives X 0, left of 500, so X = 0 +
                // (500 - 65) / 2 = 217.5; Y still equals 100, above 400, so Y = 100 - 50 + (400 -
                // 65) / 2 = 217.5.
                hel.Position = new Point(Position.X - (hel.WidthContent / 2), Position.Y - (hel.HeightContent / 2));
                if (hel.Position.X < CenterActual.X)
                {
                    hel.Position = new Point(Position.X - (hel.WidthContent / 2) + (CenterActual.X - Center.X) / 2, Position.Y);
                }
                else
                {
                    hel.Position = new Point(Position.X - (hel.WidthContent / 2) - (CenterActual.X - Center.X) / 2, Position.Y);
                }
                if (hel.Position.Y < CenterActual.Y)
                {
                    hel.Position = new Point(hel.Position.X, Position.Y - (hel.HeightContent / 2) + (CenterActual.Y - Center.Y) / 2);
                }
                else
                {
                    hel.Position = new Point(hel.Position.X, Position.Y - (hel.HeightContent / 2) - (CenterActual.Y - Center.Y) / 2);
                }
            }
            return hel;
        }

        /// <summary>
        /// Randomized placement for grids of photos: the centred result is moved back to Position,
        /// then rotated and resized by random amounts.
        /// </summary>
        public ZentazoElement AggiungiElemento(String FilePath, Point Position, Point Center, bool centrato, bool Randomize, ZentazoElementType Type, String key)
        {
            ZentazoElement hel = AggiungiElemento(FilePath, Position, Center, centrato, Type, key);

            hel.Position = new Point(0, 0);
            hel.Position = Position;
           
                // Random.Next(0, 40) - 20 gives a value from -20 to 19; the seeded Random makes
                // the sequence repeat for each manager.
                hel.RuotaElement((Random.Next(0, 40) - 20), 0);
                double WP = hel.WidthContent;
                double HP = hel.HeightContent;
                bool inv = hel.WidthContent < hel.HeightContent;
                if (!inv)
                {
                    // Landscape or square elements change width by the drawn percentage: width 200
                    // with a draw of 30 gives 30 - 20 = 10 %, so 220.
                    hel.WidthContent = hel.WidthContent + ((hel.WidthContent * (Random.Next(0, 40) - 20)) / 100);
                }
                else
                {
                    hel.HeightContent = hel.WidthContent + ((hel.HeightContent * (Random.Next(0, 40) - 20)) / 100);
                }
                // The position moves back by half the growth so the centre stays put: 220 - 200 =
                // 20, so X decreases by 10.
                hel.Position = new Point(Position.X - (hel.WidthContent - WP) / 2, Position.Y - (hel.HeightContent - HP) / 2);
                hel.ArrangeElement(inv);
            
            return hel;
        }

        /// <summary>
        /// Finds the partners of a link name: every "M." in the name becomes "C.", so "M.1" finds
        /// elements named "C.1"; a name without "M." matches itself.
        /// </summary>
        public List<ZentazoElement> GetElementiLinked(string NomeLink)
        {
            List<ZentazoElement> res = new List<ZentazoElement>();
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoElement)
                {
                    if (((ZentazoElement)c).NomeLink == NomeLink.Replace("M.", "C."))
                    {
                        res.Add((ZentazoElement)c);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Hides every element whose link name starts with "C.".
        /// </summary>
        public void ResetElementiLinked()
        {
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoElement)
                {
                    if (((ZentazoElement)c).NomeLink != "" && ((ZentazoElement)c).NomeLink.StartsWith("C."))
                    {
                        ((ZentazoElement)c).Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Registers the placeholder under "SP" plus a GUID in N format (32 hex digits), so
        /// generated names do not clash in the name scope.
        /// </summary>
        public ZentazoSegnaPosto AggiungiSegnaposto(Point Position, Size sz)
        {
            String nome = "SP" + Guid.NewGuid().ToString("N");
            return AggiungiSegnaposto(Position, sz, nome);
        }

        /// <summary>
        /// Empty name and no name registration.
        /// </summary>
        public ZentazoSegnaPosto AggiungiSegnapostoSenzaRegistrazione(Point Position, Size sz)
        {
            return AggiungiSegnaposto(Position, sz, "", false);
        }
        /// <summary>
        /// Variant whose placeholder shows the "Aggiungi" label and a hand cursor; otherwise it
        /// behaves as AggiungiSegnaposto.
        /// </summary>
        public ZentazoSegnaPosto AggiungiSegnapostoInserisci(Point Position, Size sz, String nome, bool registrazione = true)
        {
            if (nome.StartsWith("SP_FQ_"))
            {
                foreach (FrameworkElement c in CVSParent.Children)
                {
                    if (c is ZentazoSegnaPosto && ((ZentazoSegnaPosto)c).Name.StartsWith("SP_FQ_"))
                    { return (ZentazoSegnaPosto)c; }
                }
            }
            ZentazoSegnaPosto nuovo = new ZentazoSegnaPosto("Aggiungi");
            nuovo.Cursor = Cursors.Hand;
            nuovo.Position = Position;
            Modified = true;
            LastIDFinalize = -100;
            nuovo.Name = nome;
            nuovo.Width = sz.Width;
            nuovo.Height = sz.Height;
            nuovo.Dimensiona();
            CVSParent.Children.Add(nuovo);
            Panel.SetZIndex(nuovo,-10000+ CountSegnaposto());
            if (registrazione)
            {
                CVSParent.RegisterName(nome, nuovo);
            }
            return nuovo;
        }

        public ZentazoSegnaPosto AggiungiSegnaposto(Point Position, Size sz, String nome, bool registrazione = true)
        {
            // Names starting with "SP_FQ_" are unique per canvas: if such a placeholder exists, it
            // is returned unchanged and the new position and size are ignored.
            if (nome.StartsWith("SP_FQ_"))
            {
                foreach (FrameworkElement c in CVSParent.Children)
                {
                    if (c is ZentazoSegnaPosto && ((ZentazoSegnaPosto)c).Name.StartsWith("SP_FQ_"))
                    { return (ZentazoSegnaPosto)c; }
                }
            }
            ZentazoSegnaPosto nuovo = new ZentazoSegnaPosto();
            nuovo.Position = Position;
            Modified = true;
            LastIDFinalize = -100;
            nuovo.Name = nome;
            nuovo.Width = sz.Width;
            nuovo.Height = sz.Height;
            nuovo.Dimensiona();
            CVSParent.Children.Add(nuovo);
            // Placeholders sit far below elements: CountSegnaposto already includes the new one,
            // so the first gets -9999 and the second -9998.
            Panel.SetZIndex(nuovo,-10000+ CountSegnaposto());
            if (registrazione)
            {
                // RegisterName throws ArgumentException when the name is already registered in the
                // canvas's name scope, so names passed in must be unique.
                CVSParent.RegisterName(nome, nuovo);
            }
            return nuovo;
        }

        public static Size Proporziona(Size from, double? maxWidth, double? maxHeight)
        {
            return Proporziona(from, maxWidth, maxHeight, false);
        }

        /// <summary>
        /// Scales from uniformly to fit inside (max false) or cover (max true) the given box; 4000
        /// x 3000 into 200 x 200 scales by 0.05 to 200 x 150, or with max by 0.0667 to about 266.7
        /// x 200. Throws ArgumentException when both limits are null.
        /// </summary>
        public static Size Proporziona(Size from, double? maxWidth, double? maxHeight, bool max)
        {
            if (maxWidth == null && maxHeight == null)
            {
                throw new ArgumentException("At least one scale factor (toWidth or toHeight) must not be null.");
            }
            // A zero-sized source cannot be scaled, so the box is returned as it is; this reads
            // both values, so both limits must be given in that case.
            if (from.Height == 0 || from.Width == 0)
            {
                return new Size(maxWidth.Value, maxHeight.Value);
            }
            double? widthScale = null;
            double? heightScale = null;
            if (maxWidth != null)
            {
                widthScale = maxWidth / from.Width;
            }
            if (maxHeight != null)
            {
                heightScale = maxHeight / from.Height;
            }
            double scale = 1;
            // The ?? pairs let a single given side serve as both factors, so a null limit is
            // ignored.
            if (max)
                scale = Math.Max((widthScale ?? heightScale).Value, (heightScale ?? widthScale).Value);
            else
                scale = Math.Min((widthScale ?? heightScale).Value, (heightScale ?? widthScale).Value);
            return Utility.SizeSafe(from.Width * scale, from.Height * scale);        }

        /// <summary>
        /// Prepares a loaded page: each element gets this manager and is initialised, graphic IDs
        /// are requested in one sync call, and a fresh rubber band and hidden grid are added.
        /// CVSParent must be set; the helpers added here are the ones the finalize methods remove.
        /// </summary>
        public void InitElements(ISyncManager sync)
        {
            List<int> Richieste = new List<int>();
            int NumChild = 0;
            foreach (object c in CVSParent.Children)
            {
                NumChild += 1;
                if (c is ZentazoElement)
                {                   
                    ((ZentazoElement)c).SetManager(this);
                    ((ZentazoElement)c).InitElement(false);
                    if (((ZentazoElement)c).IdGrafica != 0)
                    {
                        Richieste.Add(((ZentazoElement)c).IdGrafica);
                    }
                    if (((ZentazoElement)c).IdMaschera != 0)
                    {
                        Richieste.Add(((ZentazoElement)c).IdMaschera);
                    }
                    if (((ZentazoElement)c).IdClipArt != 0)
                    {
                        Richieste.Add(((ZentazoElement)c).IdClipArt);
                    }

                }
            }
            if (Richieste.Count > 0)
            {
                sync.GetGrafiche(Richieste);
            }

            brdSelector = new DragSelector();
            CVSParent.Children.Add(brdSelector);

            brdGrid = new griglia();
            // Z-index -1073741823 keeps the grid beneath every element and placeholder.
            Panel.SetZIndex(brdGrid, -1073741823);
            brdGrid.Visibility = Visibility.Collapsed;
            CVSParent.Children.Add(brdGrid);
        }

        /// <summary>
        /// Reactivates a page: elements still at Z-index -1073741824 get -8000 plus their position
        /// in the child list, which keeps them above placeholders at -10000 plus position, and
        /// placeholder content becomes hit-testable again.
        /// </summary>
        public void AttivaPagina()
        {
            int NumChild = 0;
            foreach (object c in CVSParent.Children)
            {
                NumChild += 1;
                if (c is ZentazoElement)
                {
                    if (Panel.GetZIndex((ZentazoElement)c) == -1073741824)
                    { Panel.SetZIndex((ZentazoElement)c, -8000 + NumChild); }
                }
                else if (c is ZentazoSegnaPosto)
                {
                    // Placeholder Z-indices are rewritten only when below -1073741824.
                    if(Panel.GetZIndex((ZentazoSegnaPosto)c) < -1073741824)
                    { Panel.SetZIndex((ZentazoSegnaPosto)c, -10000 + NumChild); }
                    ((UIElement)((ZentazoSegnaPosto)c).Content).IsHitTestVisible = true;
                }
            }
        }

        /// <summary>
        /// Resets the principal effect family of every element.
        /// </summary>
        public void ResetPerDesign()
        {
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoElement)
                {
                    ((ZentazoElement)c).ResetDesign(FxTool.DataModel.TagFxFamiglia.Principale);
                }
            }
        }

        /// <summary>
        /// Sizes the grid; brdGrid is created only by InitElements, so that must run first.
        /// </summary>
        public void InitGriglia(double w, double h)
        {
            brdGrid.Width = w;
            brdGrid.Height = h;
        }

        bool showgriglia = false;
        /// <summary>
        /// Showing fades the grid in over 150 ms; hiding collapses it at once. Before InitElements
        /// the value is stored but nothing changes on screen.
        /// </summary>
        public bool ShowGriglia
        {
            get { return showgriglia; }
            set
            {
                showgriglia = value;
                if (showgriglia == true)
                {
                    if (brdGrid != null)
                    {
                        brdGrid.Visibility = Visibility.Visible;
                        DoubleAnimation abAnimation = new DoubleAnimation();
                        abAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(150));
                        abAnimation.From = 0;
                        abAnimation.To = 1;
                        brdGrid.BeginAnimation(UIElement.OpacityProperty, abAnimation);
                    }
                }
                else
                {
                    if (brdGrid != null)
                    {
                        brdGrid.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        public static Font StoredFont { get => storedFont; set => storedFont = value; }

        /// <summary>
        /// Prepares elements for rendering without the editor: resolves frame, mask and clip-art
        /// paths through syncManager, initialises each element, then renumbers Z-indices 0, 1, 2...
        /// in their current stacking order.
        /// </summary>
        public void InitElementsServer(ISyncManager syncManager)
        {
            int NumChild = 0;
            List<ZentazoElement> Listaordine = new List<ZentazoElement>();
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoElement)
                {
                    if (((ZentazoElement)c).IdMaschera != 0)
                    {
                        string _path_ = "";
                        string _pathmaschera_ = "";
                        syncManager.GetGraficaPath(((ZentazoElement)c).IdMaschera, out _path_, out _pathmaschera_);
                        if (_pathmaschera_ != "") { ((ZentazoElement)c).PathMaschera = _pathmaschera_; }
                    }
                    if (((ZentazoElement)c).IdGrafica != 0)
                    {
                        string _path_ = "";
                        string _pathmaschera_ = "";
                        syncManager.GetGraficaPath(((ZentazoElement)c).IdGrafica, out _path_, out _pathmaschera_);
                        if (_path_ != "") { ((ZentazoElement)c).PathCornice = _path_; }
                        if (_pathmaschera_ != "") { ((ZentazoElement)c).PathMaschera = _pathmaschera_; }
                    }
                    if (((ZentazoElement)c).IdClipArt != 0)
                    {
                        string _path_ = "";
                        string _pathmaschera_ = "";
                        syncManager.GetGraficaPath(((ZentazoElement)c).IdClipArt, out _path_, out _pathmaschera_);
                        if (_path_ != "") { ((ZentazoElement)c).PathSource = _path_; }
                    }

                    ((ZentazoElement)c).InitElementServer();
                    ((ZentazoElement)c).SetManager(this);
                    Listaordine.Add((ZentazoElement)c);

                }

            }

            // Z-indices 5, -3 and 100 become 1, 0 and 2; OrderBy is stable, so equal indices keep
            // their child order.
            foreach(ZentazoElement h in Listaordine.OrderBy(x=>Panel.GetZIndex(x)))
            {
                Panel.SetZIndex(h,NumChild++);
            }
        }

        /// <summary>
        /// Like the first overload, also passing DPI, dimension check and version to each element.
        /// </summary>
        public void InitElementsServer(int DPI, bool CheckDimension, ISyncManager syncManager, int version, bool forcedServer = false)
        {
            int NumChild = 0;
            List<ZentazoElement> Listaordine = new List<ZentazoElement>();
            foreach (object c in CVSParent.Children)
            {
                if (c is ZentazoElement)
                {
                    if (((ZentazoElement)c).IdMaschera != 0)
                    {
                        string _path_ = "";
                        string _pathmaschera_ = "";
                        syncManager.GetGraficaPath(((ZentazoElement)c).IdMaschera, out _path_, out _pathmaschera_);
                        // A mask ID falls back to the main path when no mask path comes back, and
                        // PathShow is cleared for every element with a frame, mask or clip-art ID.
                        if (_pathmaschera_ != "") { ((ZentazoElement)c).PathMaschera = _pathmaschera_; } else if (_path_ != "") { ((ZentazoElement)c).PathMaschera = _path_; }
                        ((ZentazoElement)c).PathShow = "";
                    }
                    if (((ZentazoElement)c).IdGrafica != 0)
                    {
                        string _path_ = "";
                        string _pathmaschera_ = "";
                        syncManager.GetGraficaPath(((ZentazoElement)c).IdGrafica, out _path_, out _pathmaschera_);
                        if (_path_ != "") { ((ZentazoElement)c).PathCornice = _path_; }
                        if (_pathmaschera_ != "") { ((ZentazoElement)c).PathMaschera = _pathmaschera_; }
                        ((ZentazoElement)c).PathShow = "";
                    }
                    if (((ZentazoElement)c).IdClipArt != 0)
                    {
                        string _path_ = "";
                        string _pathmaschera_ = "";
                        syncManager.GetGraficaPath(((ZentazoElement)c).IdClipArt, out _path_, out _pathmaschera_);
                        if (_path_ != "") { ((ZentazoElement)c).PathSource = _path_; }
                        ((ZentazoElement)c).PathShow = "";
                    }

                    ((ZentazoElement)c).InitElementServer(DPI, CheckDimension, version, forcedServer);
                    ((ZentazoElement)c).SetManager(this);
                    Listaordine.Add((ZentazoElement)c);
                }
            }
            foreach (ZentazoElement h in Listaordine.OrderBy(x => Panel.GetZIndex(x)))
            {
                Panel.SetZIndex(h, NumChild++);
            }

        }
        /// <summary>
        /// Strips editor helpers from the canvas (rubber band, grid, lines, selection borders, side
        /// toolbars) and calls BeginFinalize on each element. Returns true when the page holds a
        /// photo, text or PDF, a note of IdType 3 or 4, or an IdType 0 note whose height equals
        /// AreaInnerVerde.Height. Preflight entries are written only when pagina and foto are
        /// given.
        /// </summary>
        public bool BeginFinalizeElements(string pagina, ObservableCollection<FolderBrowser.PhotoBrowser> foto)
        {
            bool richiamaSuFinalize = false;
            CVSParent.Children.Remove(brdSelector);
            CVSParent.Children.Remove(brdGrid);
            List<ZentazoElement> ListaGrafiche = new List<ZentazoElement>();
            List<ZentazoSegnaPosto> ListaSegnapost = new List<ZentazoSegnaPosto>();
            List<FrameworkElement> ListaLinee = new List<FrameworkElement>();
            if (CVSParent.Background is DrawingBrush)
            {
                // A DrawingBrush background becomes fully transparent white.
                CVSParent.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 255, 255, 255));
            }
            bool hasSegnapost = false;
            // Helpers are collected here and removed after the loop, because CVSParent.Children
            // cannot change while it is being enumerated.
            foreach (object o in CVSParent.Children)
            {
                if (o is ZentazoElement)
                {
                    ListaGrafiche.Add((ZentazoElement)o);
                }
                if (o is Line || o is BRDSelect || o is griglia || o is DragSelector || o is PulsantieraSinistra)
                {
                    ListaLinee.Add((FrameworkElement)o);
                }
                if (o is ZentazoSegnaPosto)
                {
                    if (!hasSegnapost) { hasSegnapost = true; }
                    ListaSegnapost.Add((ZentazoSegnaPosto)o);
                }
            }
            if (hasSegnapost)
            {
                // The preflight flag ends up true only when placeholders outnumber plain photos: 4
                // placeholders and 3 photos give true, equal counts give false.
                hasSegnapost = ListaSegnapost.Count > ListaGrafiche.Where(x => x.TypeElement == ZentazoElementType.Foto).Count();
            }

            foreach (ZentazoElement el in ListaGrafiche)
            {
                el.BeginFinalize();
                if (!richiamaSuFinalize)
                {
                    richiamaSuFinalize = (el.TypeElement == ZentazoElementType.Foto || el.TypeElement == ZentazoElementType.Text || el.TypeElement == ZentazoElementType.PDF);
                }
                if (!richiamaSuFinalize && el.TypeElement == ZentazoElementType.NoteElement)
                {
                    if (el.InfoNote != null)
                    {
                        richiamaSuFinalize = (el.InfoNote.IdType == 3 || el.InfoNote.IdType == 4);
                        if (el.InfoNote.IdType == 0)
                        {
                            richiamaSuFinalize = el.HeightContent == this.AreaInnerVerde.Height;
                        }
                    }
                }
            }
            foreach (FrameworkElement el in ListaLinee)
            {
                CVSParent.Children.Remove(el);
            }

            if (pagina != "" && foto != null)
            {
                ScriviPreFlight(pagina, ListaGrafiche, foto, hasSegnapost);
            }


            return richiamaSuFinalize;
        }

        /// <summary>
        /// Variant for any canvas: besides the rubber band and grid, only BRDSelect children are
        /// removed, notes do not count, and the preflight flag is true as soon as any placeholder
        /// is still empty.
        /// </summary>
        public bool BeginFinalizeElements(Canvas cvs, string pagina, ObservableCollection<FolderBrowser.PhotoBrowser> foto)
        {
            bool richiamaSuFinalize = false;
            cvs.Children.Remove(brdSelector);
            cvs.Children.Remove(brdGrid);
            List<ZentazoElement> ListaGrafiche = new List<ZentazoElement>();
            List<FrameworkElement> ListaLinee = new List<FrameworkElement>();
            bool hasSegnapost = false;
            foreach (object o in cvs.Children)
            {
                if (o is ZentazoElement)
                {
                    ListaGrafiche.Add((ZentazoElement)o);
                }
                else if (o is BRDSelect)
                {
                    ListaLinee.Add((FrameworkElement)o);
                }
                if (!hasSegnapost && o is ZentazoSegnaPosto)
                {
                    if (((ZentazoSegnaPosto)o).Vuoto) { hasSegnapost = true; }
                }
            }
            foreach (ZentazoElement el in ListaGrafiche)
            {
                el.BeginFinalize();
                if (!richiamaSuFinalize)
                {
                    richiamaSuFinalize = (el.TypeElement == ZentazoElementType.Foto || el.TypeElement == ZentazoElementType.Text || el.TypeElement == ZentazoElementType.PDF);
                }
            }
            foreach (FrameworkElement el in ListaLinee)
            {
                cvs.Children.Remove(el);
            }

            if (pagina != "" && foto != null)
            {
                ScriviPreFlight(pagina, ListaGrafiche, foto, hasSegnapost);
            }


            return richiamaSuFinalize;
        }

        /// <summary>
        /// Calls EndFinalize on each element and removes the rubber band, every grid and every
        /// Shape child; Line derives from Shape, so the guide lines made in the CVSParent setter go
        /// too, and only a new CVSParent assignment creates them again.
        /// </summary>
        public void EndFinalizeElements()
        {
            List<ZentazoElement> ListaGrafiche = new List<ZentazoElement>();
            List<Shape> ListaShape = new List<Shape>();
            List<griglia> ListaGriglia = new List<griglia>();
            foreach (object o in CVSParent.Children)
            {
                if (o is ZentazoElement)
                {
                    ((ZentazoElement)o).EndFinalize();
                    ListaGrafiche.Add((ZentazoElement)o);
                }
                if (o is Shape)
                {
                    ListaShape.Add((Shape)o);
                }
                if (o is griglia)
                {
                    ListaGriglia.Add((griglia)o);
                }
            }

            CVSParent.Children.Remove(brdSelector);
            foreach (griglia g in ListaGriglia)
            {
                CVSParent.Children.Remove(g);
            }
            foreach (Shape s in ListaShape)
            {
                CVSParent.Children.Remove(s);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

    }
}
