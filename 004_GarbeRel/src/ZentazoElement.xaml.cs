/*
 * Places one element on a page layout, such as a photo, a text or a calendar ("Datario"), and
 * manages its frame, mask, effects and photo swaps. Drag-and-drop data reaches
 * ZentazoElement_Drop, which tries several payload types in turn and routes each to
 * ApplicaEffetto, ApplicaEffettoFX, EffettuaRitaglio or EseguiSwapFoto. Those paths set
 * PathCornice and PathMaschera, whose setters rebuild the frame and mask brushes through the two
 * createImage overloads. lockLayout decides which photo drops are accepted and whether the swap
 * icon shows. timekey runs once, 500 ms after EndMove, to turn the Manager's grid display off.
 */
namespace GarbeRel
{
    using CommonData;
    using FolderBrowser;
    using FxTool;
    using FxTool.DataModel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using System.Xml.Serialization;
    using Timer = System.Windows.Threading.DispatcherTimer;

    public partial class ZentazoElement : UserControl
    {
        #region Variabili e proprietà

        /// <summary>
        /// Holds the tag of the last effect that got past ApplicaEffettoFX's first two exits; it is
        /// set even for the brush and crop tags, which return right after.
        /// </summary>
        public TagFxApp TagFxApplicato { set; get; }

        /// <summary>
        /// When true, the next timer tick turns the Manager's grid display off; the tick clears
        /// this flag either way.
        /// </summary>
        private bool showgriglia;
        /// <summary>
        /// Background-priority dispatcher timer; the constructors set a 500 ms interval, EndMove
        /// starts it and its own tick stops it, so it fires once per start.
        /// </summary>
        private Timer timekey = new(DispatcherPriority.Background);
        /// <summary>
        /// Captured once when the element is built; PersonalizzaBordo uses it to turn thickness
        /// values into pixels.
        /// </summary>
        private double DPIBase = Resolution.DPI;

        private Point centerPoint = new(0, 0);
        private Point startPoint = new(0, 0);
        private Vector startVector = new(0, 0);
        private double startAngle;
        /// <summary>
        /// Starts as the unit rectangle (0,0,1,1), the same value the swap code gives RectCrop when
        /// a new photo replaces the old one.
        /// </summary>
        private Rect rectCrop = new(0, 0, 1, 1);

        #endregion

        public string KeyFile { get; set; }

        /// <summary>
        /// When true, ApplicaEffettoFX ignores any AppEffetti that carries no EffectFX.
        /// </summary>
        public bool IsMultiFoto { set; get; } = false;

        /// <summary>
        /// Loads a file as a frozen Fill brush decoded at the element's width. Null or empty paths
        /// give null. A missing file gives null on a client, but throws when isServer is set. Any
        /// failure inside the try, that thrown one included, reaches the caller as a single "Errore
        /// grafica" exception naming the path.
        /// </summary>
        private ImageBrush createImage(string FilePNG)
        {
            try
            {
                if (string.IsNullOrEmpty(FilePNG)) return null;

                if (!File.Exists(FilePNG))
                {
                    if (isServer) throw new Exception($"File mancante: {FilePNG}");
                    else return null;
                }

                BitmapImage img = new();
                img.BeginInit();
                img.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;
                double w = Width;
                // Falls back to WidthContent when no explicit Width is set. For example, Width NaN
                // and WidthContent 400.7 decode the bitmap 400 pixels wide, and its height follows
                // the source aspect ratio.
                if (double.IsNaN(w)) w = WidthContent;
                img.DecodePixelWidth = (int)w;
                img.UriSource = new Uri(FilePNG, UriKind.RelativeOrAbsolute);
                // OnLoad reads the whole file during EndInit, so the file is not kept open after
                // the brush is built.
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.EndInit();
                // A frozen bitmap cannot change afterwards, and the same brush source can be used
                // from any thread.
                if (img.CanFreeze) img.Freeze();
                return new(img) { Stretch = Stretch.Fill };
            }
            catch
            {
                throw new Exception($"Errore grafica: {FilePNG}");
            }
        }

        private ImageBrush createImage(string FilePNG, bool IsRapporto)
        {
            if (string.IsNullOrEmpty(FilePNG)) return null;
            if (!FilePNG.Contains("pack://") && !File.Exists(FilePNG)) return null;

            try
            {
                BitmapImage img = new();
                img.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;
                img.BeginInit();
                img.DecodePixelWidth = (int)WidthContent;
                img.UriSource = new Uri(FilePNG, UriKind.RelativeOrAbsolute);
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.EndInit();
                if (img.CanFreeze) img.Freeze();
                ImageBrush ol = new(img);
                ol.Stretch = Stretch.Uniform;
                if (!IsRapporto) ol.Stretch = Stretch.Fill;
                return ol;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Applies a library effect in stages. First it removes the current effect of the same
        /// family, unless the tag is AppDefault16. The brush and crop tags end the call early.
        /// Tag-specific ApplicaEffetto calls follow. On success the reset button is shown, the
        /// frame and mask graphics are loaded, and the Manager is told which effect was dropped.
        /// </summary>
        public void ApplicaEffettoFX(AppEffetti appEff)
        {
            // Elements whose NomeLink starts with "C" are left unchanged.
            if (NomeLink.StartsWith("C")) return;

            if (IsMultiFoto && appEff.EffectFX == null) return;

            if (appEff.tagFxApp != TagFxApp.AppDefault16)
                EliminaEffetto("esterno", appEff.GetTagFamiglia());

            TagFxApplicato = appEff.tagFxApp;
            bool ret = true;
            // The brush tag only removes the Abbellimenti family and stops, so no reset button is
            // shown and the Manager is not notified.
            if (appEff.tagFxApp == TagFxApp.AppBrush46)
            {
                EliminaEffetto("", TagFxFamiglia.Abbellimenti);
                return;
            }
            if (appEff.tagFxApp == TagFxApp.AppDefaultCrop3)
            {
                EffettuaRitaglio();
                return;
            }
            if (appEff.tagFxApp == TagFxApp.AppRiflesso24)
            {
                InfoTopEffect ef = new()
                {
                    Effect = appEff.EffectFX,
                    DisplayName = "riflesso"
                };
                ret = (ApplicaEffetto(ef));
            }
            if (appEff.tagFxApp == TagFxApp.AppBN26)
            {
                InfoTopEffect ef = new()
                {
                    Effect = appEff.EffectFX,
                    DisplayName = "bianco/nero+bordo"
                };
                ret = (ApplicaEffetto(ef));
            }
            if (appEff.tagFxApp == TagFxApp.AppDefault16)
            {
                InfoTopEffect ef = new()
                {
                    Effect = null,
                    DisplayName = "ombra"
                };
                ret = (ApplicaEffetto(ef));
            }
            // This check is independent of the tag blocks above and below it. It runs for any tag
            // except AppDefault16 and AppBN26 whenever EffectFX is set. ret keeps the result of
            // whichever ApplicaEffetto call ran last.
            if (appEff.tagFxApp != TagFxApp.AppDefault16 && appEff.tagFxApp != TagFxApp.AppBN26 && appEff.EffectFX != null)
            {
                EffectViewItem ef = new()
                {
                    Effect = appEff.EffectFX
                };
                ret = (ApplicaEffetto(ef));
            }
            if (appEff.tagFxApp == TagFxApp.AppShadowBordo25)
            {
                InfoTopEffect ef = new()
                {
                    Effect = null,
                    DisplayName = "ombra + bordino"
                };
                ret = (ApplicaEffetto(ef));
            }
            if (appEff.tagFxApp == TagFxApp.AppPola17)
            {
                InfoTopEffect ef = new()
                {
                    Effect = null,
                    DisplayName = "pola"
                };
                ret = (ApplicaEffetto(ef));
            }
            if (appEff.tagFxApp == TagFxApp.AppPolaPlus19)
            {
                InfoTopEffect ef = new()
                {
                    Effect = null,
                    DisplayName = "polaplus"
                };
                ret = (ApplicaEffetto(ef));
            }
            if (appEff.tagFxApp == TagFxApp.AppFotoInfo20)
            {
                InfoTopEffect ef = new()
                {
                    Effect = null,
                    DisplayName = "fotoinfo"
                };
                ret = (ApplicaEffetto(ef));
            }
            if (appEff.tagFxApp == TagFxApp.AppLineSilver18)
            {
                InfoTopEffect ef = new()
                {
                    Effect = null,
                    DisplayName = "bordino grigio"
                };
                ret = (ApplicaEffetto(ef));
            }
            if (appEff.tagFxApp == TagFxApp.AppCornFrame15)
            {
                InfoTopEffect ef = new()
                {
                    Colore = Colors.White,
                    Effect = null,
                    DisplayName = "bordino"
                };
                ret = (ApplicaEffetto(ef));
            }

            // A false result from the last ApplicaEffetto call stops here, before the reset
            // button, the graphics and the Manager notification.
            if (!ret) return;
            brdUp.TFxReset.Visibility = Visibility.Visible;

            // With GraficawithImage, frame and mask go through the property setters, which load
            // the files and size them to the element. IdMaschera is set from the same IDGrafica
            // value as IdGrafica.
            if (appEff.GraficawithImage != null)
            {
                if (appEff.GraficawithImage.GraficaSilverPath != null &&
                    appEff.GraficawithImage.GraficaSilverPath != "")
                {
                    IdGrafica = appEff.GraficawithImage.IDGrafica;
                    PathCornice = appEff.GraficawithImage.GraficaSilverPath;
                }
                if (appEff.GraficawithImage.MascheraSilverPath != null &&
                    appEff.GraficawithImage.MascheraSilverPath != "")
                {
                    IdMaschera = appEff.GraficawithImage.IDGrafica;
                    PathMaschera = appEff.GraficawithImage.MascheraSilverPath;
                }
            }
            else
            {
                // Without GraficawithImage, the frame image is stretched (Fill) over the whole
                // content area. The borders of CorniceUp's inner elements are zeroed so that only
                // the image shows.
                if (appEff.PathFileImgTop != null)
                {
                    CorniceUp.Width = Utility.DimSafe(WidthContent);
                    CorniceUp.Height = Utility.DimSafe(HeightContent);
                    CorniceUp.Background = createImage(appEff.PathFileImgTop, false);
                    CorniceUp.getFirst().BorderThickness = new Thickness(0);
                    CorniceUp.getInnerFirst().BorderThickness = new Thickness(0);
                    CorniceUp.getInnerSecond().BorderThickness = new Thickness(0);
                    CorniceUp.Visibility = Visibility.Visible;
                }
                if (appEff.PathFileMaschera != null)
                {
                    PathMaschera = appEff.PathFileMaschera;
                }
            }

            // The effect list is empty unless the element is selected.
            Manager.DropEffectEseguito(appEff.Titolo, this, GetEffettiName());
        }

        public bool Modified { set; get; }

        public string EffettoApplicato { set; get; }

        public int IdClipArt { set; get; }

        public int IdGrafica { set; get; }

        public NoteInfo InfoNote { get; set; }

        public int IdMaschera { set; get; }

        private string testoQRCode = "";

        public string TestoQRCode
        {
            get
            {
                return testoQRCode;
            }
            set
            {
                testoQRCode = value;
            }
        }

        private string pathCornice = "";
        private string pathMaschera = "";
        /// <summary>
        /// Text drawn as a mask shape when PathMaschera cannot load an image.
        /// </summary>
        private string forma = "";

        /// <summary>
        /// Always stores the path. The frame is built only if the file exists and WidthContent is
        /// known. Measure and Arrange lay the frame out at once at the new size, and ZIndex 300
        /// puts it above siblings with a lower index in the same panel.
        /// </summary>
        public string PathCornice
        {
            get
            {
                return pathCornice;
            }
            set
            {
                pathCornice = value;
                if (pathCornice != null && pathCornice != "" && File.Exists(pathCornice))
                {
                    // With no content width yet, the path is kept but no brush is made, so the
                    // frame appears only when the property is assigned again.
                    if (double.IsNaN(WidthContent)) return;
                    CorniceUp.Width = Utility.DimSafe(WidthContent);
                    CorniceUp.Height = Utility.DimSafe(HeightContent);
                    CorniceUp.Background = createImage(pathCornice);
                    CorniceUp.Measure(Utility.SizeSafe(CorniceUp.Width, CorniceUp.Height));
                    CorniceUp.Arrange(new Rect(Utility.SizeSafe(CorniceUp.Width, CorniceUp.Height)));
                    CorniceUp.Visibility = Visibility.Visible;
                    Panel.SetZIndex(CorniceUp, 300);
                }
            }
        }

        public string PathMaschera
        {
            get
            {
                return pathMaschera;
            }
            set
            {
                pathMaschera = value;
                if (pathMaschera != null && pathMaschera != "")
                {
                    try
                    {
                        if (File.Exists(pathMaschera))
                        {
                            if (TypeElement == ZentazoElementType.Datario)
                            {
                                Datario.OpacityMask = createImage(pathMaschera);
                            }
                            else
                            {
                                ElementoImage.OpacityMask = createImage(pathMaschera);
                            }
                        }
                        else
                        {
                            // trattasi di elemento atteso forse trattasi di rapporto
                            if (TypeElement == ZentazoElementType.Datario)
                            {
                                Datario.OpacityMask = createImage(pathMaschera, false);
                            }
                            else
                            {
                                ElementoImage.OpacityMask = createImage(pathMaschera, false);
                                // If the mask image could not be loaded and a Forma text exists,
                                // the text's glyphs, drawn in Arial, become the visible area of
                                // the photo.
                                if (forma != "" && ElementoImage.OpacityMask == null)
                                {
                                    ElementoImage.OpacityMask = new VisualBrush(new TextBlock() { Text = forma, FontFamily = new FontFamily("Arial") });
                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Kept out of XmlSerializer output.
        /// </summary>
        [XmlIgnore]
        public string Forma
        {
            get
            {
                return forma;
            }
            set
            {
                forma = value;
            }
        }

        LockType lockLayout;

        /// <summary>
        /// The setter reads the swap icon first. When no Manager is set, the icon is hidden at
        /// once. The field is stored before any early return. Inner sets a hand cursor and sizes
        /// the icon to 48 divided by the zoom, so it stays 48 units on screen. For example,
        /// ZoomFactor 2 gives a size of 24. Any other value clears the cursor and hides the icon.
        /// </summary>
        public LockType LockLayout
        {
            get
            {
                return lockLayout;
            }
            set
            {
                Image img = GetImgSwap();
                if (Manager == null && img != null) img.Visibility = Visibility.Hidden;
                lockLayout = value;
                if (lockLayout == LockType.Inner)
                {
                    Cursor = ElementManager.HandCursor;
                    // The cursor is already set at this point, so an element without a Manager or
                    // swap icon still gets the hand cursor.
                    if (img == null || Manager == null) return;
                    img.Width = Utility.DimSafe(48d / Manager.ZoomFactor);
                    img.Height = Utility.DimSafe(48d / Manager.ZoomFactor);
                    img.Visibility = Visibility.Visible;
                }
                else
                {
                    Cursor = null;
                    if (Manager != null && img != null)
                    {
                        img.Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        #region Metodi

        /// <summary>
        /// Called when a move ends. The timer tick then runs 500 ms later on the dispatcher.
        /// </summary>
        public void EndMove()
        {
            timekey.Start();
        }

        /// <summary>
        /// Hides the Manager's grid only if showgriglia was set, then stops the timer so it does
        /// not repeat.
        /// </summary>
        private void timekey_Tick(object sender, EventArgs e)
        {
            if (showgriglia)
            {
                Manager.ShowGriglia = false;
            }
            showgriglia = false;
            timekey.Stop();
        }

        private string _NomeSegnaposto;

        string _NomeLink = "";

        /// <summary>
        /// Width over height of the current photo in real pixels, set by EseguiSwapFoto. For
        /// example, 3000×2000 gives 1.5.
        /// </summary>
        double ratio;

        bool _CorniceAttiva = false;

        private bool inmove;

        private MouseButtonEventArgs exMouse;

        private Viewbox viewTemplate;

        private ContextMenu cm;

        private Thickness borderThick;

        private bool _Riflesso;

        /// <summary>
        /// When set, createImage(string) throws on missing files instead of returning null.
        /// </summary>
        private bool isServer;

        private Rotation rotation;

        private int fotoAngolo;

        private double RWidthPxReali;

        private double RHeightPxReali;

        private bool bloccato;

        #endregion Metodi

        #region Bottoni

        private Image imgswap;

        #endregion

        /// <summary>
        /// Shows a message box with the element's type, canvas position (NaN if never set), content
        /// size, ratio, angle and the grid's minimum size. Enum values not named in the switch fall
        /// back to ToString.
        /// </summary>
        public void ShowProprieta()
        {
            string a = "Tipo: " + (TypeElement switch { ZentazoElementType.Foto => "Foto", ZentazoElementType.Text => "Text", ZentazoElementType.TextPathInfo => "TextPathInfo", ZentazoElementType.TextPathDorso => "TextPathDorso", ZentazoElementType.WeekElement => "WeekElement", ZentazoElementType.NoteElement => "NoteElement", ZentazoElementType.TextPathTitle => "TextPathTitle", var altro => altro.ToString() }) + Environment.NewLine;
            a += "XY: " + Canvas.GetLeft(this).ToString() + ";" + Canvas.GetTop(this).ToString() + Environment.NewLine;
            a += "WH: " + WidthContent.ToString() + ";" + HeightContent.ToString() + Environment.NewLine;
            a += "R: " + ratio.ToString() + Environment.NewLine;
            a += "^: " + Angolo.ToString() + Environment.NewLine;
            a += "MWMH: " + grid.MinWidth.ToString() + ";" + grid.MinHeight.ToString() + Environment.NewLine;
            MessageBox.Show(a);
        }

        /// <summary>
        /// Stores the angle, then zeroes the grid's own RotateTransform so the grid ends up
        /// unrotated. The cast throws if the grid's RenderTransform is not a RotateTransform.
        /// </summary>
        public void SetAngle(double angolo)
        {
            Angle = angolo;
            ((RotateTransform)grid.RenderTransform).Angle = 0;
        }

        /// <summary>
        /// Restituisce il BitmapImage in Memoria
        /// </summary>
        /// <param name="PathFile">Path o Uri File creato dal Path</param>
        /// <param name="decodePixel">Decode in memoria da usare</param>
        /// <returns>BitmapImage</returns>
        public static BitmapImage ImageFromString(String PathFile, int decodePixel, bool ignoraCache)
        {
            // decodePixel 0 keeps the full width. PathFile must form an absolute URI, or the Uri
            // constructor throws. ignoraCache bypasses WPF's image cache so a changed file on the
            // same path is read again. The result is frozen.
            BitmapImage _result = new();
            _result.BeginInit();
            if (decodePixel != 0) _result.DecodePixelWidth = decodePixel;
            _result.UriSource = new Uri(PathFile);
            if (ignoraCache)
                _result.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            else
                _result.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;
            _result.CacheOption = BitmapCacheOption.OnLoad;
            _result.EndInit();
            if (_result.CanFreeze) _result.Freeze();
            return _result;
        }

        #region - Proprietà -

        /// <summary>
        /// These four methods only pass this element to the matching Manager operation.
        /// </summary>
        public void PersonalizzaCalendario()
        {
            Manager.PersonalizzaCalendario(this, null);
        }

        public void PersonalizzaDayCalendario()
        {
            Manager.PersonalizzaDayCalendario(this, null);
        }

        public void PersonalizzaBordo()
        {
            Manager.PersonalizzaBordo(this, null);
        }

        public void FlipImage(int tipoflip)
        {
            Manager.FlipImages(this, tipoflip);
        }

        /// <summary>
        /// Applica le caratteristiche al datario ( solo per inserimento input )
        /// </summary>
        public void PersonalizzaCalendario(int tema, TipoNotazione notazione, int anno, int mese, bool showanno)
        {
            // Passes the theme, notation, year, month and year-visibility straight to the calendar
            // control.
            Datario.SetOptionDatario(tema, notazione, anno, mese, showanno);
        }

        public void PersonalizzaBordo(Thickness spessore, Brush colore)
        {
            // Thickness is taken in millimetres and turned into pixels: mm/10 gives cm, /2.54
            // gives inches, times DPI gives pixels. For example, 5 mm at 300 DPI gives 5×30/2.54 ≈
            // 59.06 px.
            Thickness newThick = new(spessore.Left * (DPIBase / 10.0) / 2.54,
                                     spessore.Top * (DPIBase / 10.0) / 2.54,
                                     spessore.Right * (DPIBase / 10.0) / 2.54,
                                     spessore.Bottom * (DPIBase / 10.0) / 2.54);

            // Square corners: the radius is always zero here.
            CreaBordo(newThick, new CornerRadius(0), colore);
        }
        #endregion

        #region Comandi edit

        /// <summary>
        /// "Yes" resets linked elements across the whole page through the Manager. "No" hides every
        /// element the Manager returns for this element's NomeLink.
        /// </summary>
        public void ResetProvino()
        {
            if (MessageBox.Show("Faccio il reset dei provini di tutta la pagina", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                Manager.ResetElementiLinked();
            }
            else
            {
                foreach (ZentazoElement el in Manager.GetElementiLinked(NomeLink))
                {
                    el.Visibility = Visibility.Hidden;
                }
            }
        }

        private List<System.Windows.Forms.Form> winTime = new();

        /// <summary>
        /// Win32 GDI DeleteObject, which releases a GDI handle such as an HBITMAP.
        /// </summary>
        [DllImport("gdi32")]
        static extern int DeleteObject(IntPtr o);

        private Color alphaBrush = System.Windows.Media.Colors.Transparent;

        /// <summary>
        /// New elements start as photos.
        /// </summary>
        private ZentazoElementType _TypeElement = ZentazoElementType.Foto;

        /// <summary>
        /// Needs the XAML root to be a Grid whose first child is also a Grid. Otherwise the casts
        /// throw. Removing the handler before adding it keeps a single Drop subscription.
        /// </summary>
        public ZentazoElement(ElementManager Manager)
        {
            InitializeComponent();

            grid = (Grid)((Grid)Content).Children[0];

            this.Manager = Manager;

            Drop -= new DragEventHandler(ZentazoElement_Drop);
            Drop += new DragEventHandler(ZentazoElement_Drop);

            if (ElementoTesto != null)
            {
                ElementoTesto.Document.LineHeight = .1;
            }

            // 500 ms delay between EndMove and the grid being hidden.
            timekey.Interval = new TimeSpan(0, 0, 0, 0, 500);
            timekey.Tick += new EventHandler(timekey_Tick);
        }

        /// <summary>
        /// Reads 0 when there is no text element. The setter turns zero or negative values into 1,
        /// and falls back to 1 if the document rejects the value.
        /// </summary>
        public double Interlinea
        {
            get
            {
                if (ElementoTesto != null)
                    return ElementoTesto.Document.LineHeight;
                else
                    return 0;
            }

            set
            {
                if (value <= 0) value = 1;
                try
                {
                    if (ElementoTesto != null)
                        ElementoTesto.Document.LineHeight = value;
                }
                catch
                {
                    if (ElementoTesto != null)
                        ElementoTesto.Document.LineHeight = 1;
                }
            }
        }

        /// <summary>
        /// Tries the payload types in a fixed order, and for each one checks only its first key.
        /// GetData returns null when the format is absent; a failed cast shows "Invalid element"
        /// and the next type is tried. The order is: effect lists ("py:Effetti",
        /// "py:EffettiReset"), then AppEffetti, then, for the Inner lock only, an element swap or a
        /// "fototesto" path. Last come "fotos" paths, for any non-zero lock.
        /// </summary>
        void ZentazoElement_Drop(object sender, DragEventArgs e)
        {
            Dictionary<string, List<EffectViewItem>> pObject1 = null;
            try
            {
                pObject1 = (Dictionary<string, List<EffectViewItem>>)e.Data
                      .GetData(typeof(Dictionary<string, List<EffectViewItem>>));
            }
            catch
            {
                MessageBox.Show("Invalid element");
            }
            if (pObject1 != null)
            {
                if (pObject1.Keys.Count == 0) return;
                IsSelected = true;
                if (pObject1.Keys.ToList()[0] == "py:Effetti")
                {
                    ApplicaEffetto(pObject1["py:Effetti"][0]);
                    Manager.DropEffectEseguito(pObject1["py:Effetti"][0].ToString(), this, GetEffettiName());
                }
                if (pObject1.Keys.ToList()[0] == "py:EffettiReset")
                {
                    ResetEffetti();
                }
            }
            else
            {
                Dictionary<string, List<AppEffetti>> pObject = null;
                try
                {
                    pObject = (Dictionary<string, List<AppEffetti>>)e.Data
                          .GetData(typeof(Dictionary<string, List<AppEffetti>>));
                }
                catch
                {
                    MessageBox.Show("Invalid element");
                }
                if (pObject != null)
                {
                    if (pObject.Keys.Count == 0) return;
                    IsSelected = true;
                    if (pObject.Keys.ToList()[0] == "py:AppEffetti")
                    {
                        AppEffetti app = pObject["py:AppEffetti"][0];
                        // Crop is handled here directly rather than through ApplicaEffettoFX, so
                        // TagFxApplicato is not updated for it.
                        if (app.tagFxApp == TagFxApp.AppDefaultCrop3)
                        {
                            EffettuaRitaglio();
                            return;
                        }
                        ApplicaEffettoFX(app);
                    }
                }
                else
                {
                    if (lockLayout == LockType.Inner)
                    {
                        Dictionary<string, List<object>> pObject2 = null;
                        try
                        {
                            pObject2 = (Dictionary<string, List<object>>)e.Data
                                  .GetData(typeof(Dictionary<string, List<object>>));
                        }
                        catch
                        {
                            MessageBox.Show("Invalid element");
                        }
                        if (pObject2 != null)
                        {
                            if (pObject2.Keys.Count == 0) return;
                            IsSelected = true;
                            if (pObject2.Keys.ToList()[0] == "py:SwapFoto")
                            {
                                // Swaps photos with the dragged element. The other element's paths
                                // and pixel sizes are saved before it is overwritten. It then
                                // takes this element's PathSource while that is still unchanged.
                                // Both get a full crop rectangle and an empty PathShow, and each
                                // then rebuilds itself from its own placeholder.
                                ZentazoElement el = (ZentazoElement)pObject2["py:SwapFoto"][0];
                                Image img = el.GetImgSwap();
                                // Closes an open tooltip on the dragged element's swap icon, which
                                // would otherwise stay on screen after the swap.
                                if (img != null && img.IsVisible && img.ToolTip is ToolTip)
                                {
                                    ((ToolTip)img.ToolTip).IsOpen = false;
                                }

                                string PathShow1 = el.PathShow;
                                string PathSource1 = el.PathSource;
                                double WidthPxR1 = el.WidthPxReali;
                                double HeightPxR1 = el.HeightPxReali;
                                double WidthPxSR1 = el.WidthPxSReali;
                                double HeightPxSR1 = el.HeightPxSReali;
                                string nomesm1 = el.NomeSegnaposto;

                                el.RectCrop = new Rect(0.0, 0.0, 1.0, 1.0);
                                el.WidthPxReali = WidthPxReali;
                                el.HeightPxReali = HeightPxReali;
                                el.PathShow = "";
                                el.PathSource = PathSource;

                                RectCrop = new Rect(0.0, 0.0, 1.0, 1.0);
                                WidthPxReali = WidthPxR1;
                                HeightPxReali = HeightPxR1;
                                PathShow = "";
                                PathSource = PathSource1;

                                CopyFromSegnaPosto(GetSegnaposto(), false, "");
                                el.CopyFromSegnaPosto(el.GetSegnaposto(), false, "");
                            }
                            // An element-swap payload ends the handler here, even if its key was
                            // not "py:SwapFoto".
                            return;
                        }
                        else
                        {
                            Dictionary<string, List<string[]>> pObject3 = null;
                            try
                            {
                                pObject3 = (Dictionary<string, List<string[]>>)e.Data
                                      .GetData(typeof(Dictionary<string, List<string[]>>));
                            }
                            catch
                            {
                                MessageBox.Show("Invalid element");
                            }
                            if (pObject3 == null) return;
                            if (pObject3.Keys.Count == 0) return;
                            if (pObject3.Keys.ToList()[0] == "fototesto")
                            {
                                try
                                {
                                    if (pObject3["fototesto"].Count <= 0) return;
                                    if (pObject3["fototesto"][0].Count() <= 1) return;
                                    // The payload is accepted only when the first two strings are
                                    // equal. For example, {"a.jpg","a.jpg"} swaps to a.jpg and
                                    // {"x","a.jpg"} is ignored. Errors inside are swallowed.
                                    if (pObject3["fototesto"][0][0] != pObject3["fototesto"][0][1]) return;
                                    EseguiSwapFoto(pObject3);
                                    e.Handled = true;
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }
                    }
                    // Any lock other than the enum's zero value also accepts "fotos" paths. An
                    // Inner-locked element whose object payload was absent can reach this block,
                    // which reads the string[] data again.
                    if (lockLayout != 0)
                    {
                        Dictionary<string, List<string[]>> pObject4 = null;
                        try
                        {
                            pObject4 = (Dictionary<string, List<string[]>>)e.Data
                                  .GetData(typeof(Dictionary<string, List<string[]>>));
                        }
                        catch
                        {
                            MessageBox.Show("Invalid element");
                        }
                        if (pObject4 == null) return;
                        if (pObject4.Keys.Count == 0) return;
                        if (pObject4.Keys.ToList()[0] == "fotos")
                        {
                            try
                            {
                                if (pObject4["fotos"].Count <= 0) return;
                                if (pObject4["fotos"][0].Count() <= 1) return;
                                if (pObject4["fotos"][0][0] != pObject4["fotos"][0][1]) return;
                                // Photo drops replace the image only in the Classica composition
                                // type.
                                if (Manager.InfoTipoComposizione.TipoComposizione == TipiComposizione.Classica)
                                {
                                    EseguiSwapFoto(pObject4);
                                    e.Handled = true;
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the frame and mask ids and paths, replaces the photo, and reassigns them at the
        /// end. Going through the setters again reloads both brushes at the element's current size.
        /// The Manager is told about the old path's removal before the new path is inserted.
        /// </summary>
        public void EseguiSwapFoto(Dictionary<string, List<string[]>> datiFoto)
        {
            int tmpIDG = IdGrafica;
            int tmpIDM = IdMaschera;
            string tmpPathC = PathCornice;
            string tmpPathM = PathMaschera;

            Manager.RichiamaDropElimina(PathSource);

            RectCrop = new Rect(0.0, 0.0, 1.0, 1.0);
            PathShow = "";
            // Only the first key is looked at, and the new path is always element [1] of the first
            // array.
            if (datiFoto.Keys.ToList()[0] == "fotos")
            {
                PathSource = datiFoto["fotos"][0][1];
            }
            else if (datiFoto.Keys.ToList()[0] == "py:FotoCop")
            {
                PathSource = datiFoto["py:FotoCop"][0][1];
            }
            else if (datiFoto.Keys.ToList()[0] == "fototesto")
            {
                PathSource = datiFoto["fototesto"][0][1];
            }
            Size sizeInfo = ImageHelper.GetDimensions(PathSource, IdClipArt);
            WidthPxReali = sizeInfo.Width;
            HeightPxReali = sizeInfo.Height;
            // Plain double division: a zero height gives infinity or NaN, not an exception. For
            // example, 4000×3000 gives 1.333.
            ratio = WidthPxReali / HeightPxReali;
            Manager.RichiamaDropInsert(PathSource);

            LockType tmpLock = lockLayout;

            CopyFromSegnaPosto(GetSegnaposto(), false, "");
            // Uses the lock state read before the rebuild to decide on the Outer adaptation.
            if (tmpLock == LockType.Outer)
            {
                AdattaSegnaPostoOuter();
            }

            // The quality badge is hidden first, then set again only for photo and photo-text
            // elements.
            snpulsanti.brdQuality.Visibility = Visibility.Hidden;
            if (TypeElement == ZentazoElementType.Foto || TypeElement == ZentazoElementType.FotoText)
            {
                snpulsanti.SetQuality(VerificaQuality);
            }

            IdGrafica = tmpIDG;
            IdMaschera = tmpIDM;
            PathCornice = tmpPathC;
            PathMaschera = tmpPathM;
        }

        /// <summary>
        /// Returns an empty list when the element is not selected or has no effect, and otherwise a
        /// single name.
        /// </summary>
        List<string> GetEffettiName()
        {
            List<string> l1 = new();
            if (!IsSelected) return l1;
            if (EffettoApplicato != null)
            {
                l1.Add(EffettoApplicato);
            }
            return l1;
        }

        #endregion

        #region  | Metodi di utilizzo |
        /// <summary>
        /// Same setup as the other constructor, except that Manager is not assigned. Code here that
        /// uses Manager needs it to be set before it runs.
        /// </summary>
        public ZentazoElement()
        {
            InitializeComponent();
            grid = (Grid)((Grid)Content).Children[0];

            Drop -= new DragEventHandler(ZentazoElement_Drop);
            Drop += new DragEventHandler(ZentazoElement_Drop);

            if (ElementoTesto != null)
            {
                ElementoTesto.Document.LineHeight = .1;
            }

            timekey.Interval = new TimeSpan(0, 0, 0, 0, 500);
            timekey.Tick += new EventHandler(timekey_Tick);
        }

        #endregion

        #region  | Context call      |

        Point freezeMouse = new(0, 0);

        #endregion

    }
}
