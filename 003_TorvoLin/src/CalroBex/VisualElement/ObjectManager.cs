/*
 * Keeps one static editing surface for a page canvas. It tracks the selected element and a
 * multi-selection list, moves elements by mouse drag, draws a rubber-band box to select by area,
 * and aligns or resizes the selection. It also draws crop-mark overlays, inserts new image and
 * text elements, clears page content, and caches PDF documents and rendered pages. Every handler
 * shares the same static fields: Container (always cast to Canvas), Win, SelectedElement,
 * selectedElements, the press and drag flags, and aLayer. Win and Container must be assigned
 * before mouse input works, and ShowBoxAdorner must run once before window clicks can clear the
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.IO;
using System.IO.Compression;
using System.Windows.Ink;
using FrameworkElement = System.Windows.FrameworkElement;
using MessageBox = System.Windows.MessageBox;
using TallComponents.PDF.Rasterizer;
using CalroBex;
using System.Collections.ObjectModel;
using CommonData;
using System.Xml.Linq;
using CalroBex.LibriElement;

namespace CalroBex.VisualElement
{
    /// <summary>
    /// Every member is static, so the process has a single editing surface. Mouse handlers,
    /// selection and overlays all read and write the same fields, and any code that swaps Container
    /// or Win changes behaviour for all callers.
    /// </summary>
    public class ObjectManager
    {
        /// <summary>
        /// Init resets this to Segnaposto. AddElement uses the same state value on each ElementoPDF
        /// child to decide whether to call ShowPDF.
        /// </summary>
        public static ElementoPDF.IStato StatoPDF { get; set; }
        /// <summary>
        /// While true, a left press on the window returns at once and does not clear the current
        /// selection.
        /// </summary>
        public static bool isErased { get; set; }

        public static Dictionary<string, string> OldPathPDF = new Dictionary<string, string>();
        /// <summary>
        /// AddElement records every insertion here through MakeChangeRepresentationObjectForInsert,
        /// passing the inner element rather than its GenericContainer wrapper.
        /// </summary>
        public static UnDoRedo UndoRedoObject { get; set; } = new UnDoRedo();
        public static Size FotoSize { get; set; }
        public enum ObjectAlign { Left, Top, Right, Bottom, CenterVertical, CenterHorizzontal, CenterVerticalHorizzontal, CenterSX, CenterDX, SizeVertical, SizeHorizzontal, SizeAll }
        public enum Oggetti { Foto, CasellaTesto, Rettangolo, Ellisse }

        public static ContextMenu Menu { get; set; }
        public static ContextMenu MenuImg { get; set; }

        public static double QRisoluzione { get; set; }
        public static double RRisoluzione { get; set; }
        public static Size ActualPageSize { get; set; }
        public static string DirectoryBase { get; set; }

        /// <summary>
        /// Callbacks supplied by the host. Every callback invoked in this class is first checked
        /// for null, so leaving one unset only skips that notification.
        /// </summary>
        public static AggiornaZIndex aggiornaZindex = null;
        /// <summary>
        /// Invoked after a press ends in StopDragging and after each AddElement. Since a plain
        /// click also sets the press flag, a click without any movement still reports a
        /// modification.
        /// </summary>
        public static ModifiedElemento Modifica = null;
        public static SetElementoTesto SetTextElenment = null;
        public static AttivaMenuText AttivaMenu = null;
        public static EffectElemento effectFunction = null;

        /// <summary>
        /// Handed to every BoxAdorner that ShowBoxAdorner creates. AddElement replaces it whenever
        /// it is given a non-null delete function, so later adorners use the newest one.
        /// </summary>
        public static DeleteElemento deleteFunction = null;
        public static AddPositionFoto addPositionfoto = null;
        public static ClickButton addPage = null;
        public static OpenHelp openHelp = null;
        public static FocusEnabled focusEnabled = null;

        /// <summary>
        /// Cache of opened PDF documents keyed by the exact path string. Only Init or
        /// getPDFDocument with erase set to true empties it, and nothing removes single entries.
        /// </summary>
        static Dictionary<string, Document> TallDocs = new Dictionary<string, Document>();
        /// <summary>
        /// Cache of rendered fixed pages keyed by page id. AddGetFixedPage caps it at ten entries
        /// and DelGetFixedPage removes single ids.
        /// </summary>
        static Dictionary<string, FixedPage> TallPages = new Dictionary<string, FixedPage>();
        /// <summary>
        /// DelCrocini runs first so the crop overlays leave the current Container before the caches
        /// are emptied. With no Container set it still detaches the shared overlay rectangles from
        /// whatever canvas holds them.
        /// </summary>
        public static void Init()
        {
            DelCrocini();
            TallDocs.Clear();
            TallPages.Clear();
            ObjectManager.StatoPDF = ElementoPDF.IStato.Segnaposto;

        }
        /// <summary>
        /// Empties one book page. It first unlinks the page's images from every photo, then either
        /// strips the live canvas and re-serializes it, or, when xamlvuoto is not empty, stores
        /// that markup as the page XAML without touching the canvas.
        /// </summary>
        public static void CancellaContenuto(System.Windows.Controls.Canvas cvs, CalroBex.LibriElement.Libro lbr, int index,string xamlvuoto, ObservableCollection<Photo> o)
        {
            // Each img_ prefix in the page markup is swapped for §, so the marker search finds the
            // text between § and the next quote. The prefix is added back before each photo's
            // DeleteElementId call: a Name of img_x7 becomes §x7, yields x7, and img_x7 is deleted
            // from every photo.
            foreach (string el in CalroBex.ServerPrinter.ServerPrinter.GetElementiByMarker(lbr.Pagine[index].XAML.Replace("img_", "§"), "§", "\""))
            {
                foreach (Photo p in o)
                {
                    p.DeleteElementId("img_" + el);
                }
            }
            // Only an empty xamlvuoto rebuilds the markup from the canvas. Any other value is
            // written straight into the page, so the canvas children stay as they are.
            if (xamlvuoto=="")
            { 
            // Children are gathered first and removed afterwards. Removing them inside the index
            // loop would shift later children down and skip every second match.
            List<FrameworkElement> daeliminare = new List<FrameworkElement>();
            for (int i = 0; i < cvs.Children.Count; i++)
            {
                // Rectangles carrying one of the three overlay tags are kept, so crop marks and
                // shape guides survive the clear.
                if (!(cvs.Children[i].GetType() == typeof(Rectangle) && ((Rectangle)cvs.Children[i]).Tag != null && 
                    (((Rectangle)cvs.Children[i]).Tag.ToString() == "@srvCroc" || ((Rectangle)cvs.Children[i]).Tag.ToString() == "@srvShape" || ((Rectangle)cvs.Children[i]).Tag.ToString() == "@sysShape")))  
                {
                    
                    // ElementoLock and Button children are also kept. Only children that pass both
                    // tests are removed, and the exact type is compared, so subclasses of these
                    // types are removed.
                    if (cvs.Children[i].GetType() != typeof(ElementoLock) && cvs.Children[i].GetType() != typeof(Button))
                    {
                        daeliminare.Add((FrameworkElement)cvs.Children[i]);
                    }
                }
            }
            foreach (FrameworkElement d in daeliminare)
            {
                cvs.Children.Remove(d);
            }
            // Serializes the canvas as it now stands, so the saved markup still contains the kept
            // overlays, locks and buttons.
            lbr.Pagine[index].XAML = TorvoLin.LibriElement.PageBaseManager.XamlFromUI(cvs);
            }
            else
            {
                lbr.Pagine[index].XAML = xamlvuoto;
            }
        }
        #region STATO INSERIMENTO

        /// <summary>
        /// Describes which halves of a spread hold content by scanning every child of Container.
        /// Only the width and height of AreaPagina matter, because both halves start at X 0 and Y
        /// 0. With a width of 800 the left rect spans 0 to 400 and the right spans 400 to 800.
        /// </summary>
        public static IStatoPage StatoWrited(System.Windows.Rect AreaPagina)
        {
            System.Windows.Rect SXPointRect = new System.Windows.Rect(0, 0, AreaPagina.Width / 2, AreaPagina.Height);
            System.Windows.Rect DXPointRect = new System.Windows.Rect(AreaPagina.Width / 2, 0, AreaPagina.Width / 2, AreaPagina.Height);
            // Starts empty, and stays empty when the canvas holds only tagged overlays.
            IStatoPage _stato = IStatoPage.Vuota;
            //scorre tutti gli oggeti che sono presenti nella pagina
            for (int i = 0; i < ((Canvas)Container).Children.Count; i++)
            {
                //controlla se l'oggetto è quello di taglio e lo salta
                if (!(((Canvas)Container).Children[i].GetType() == typeof(Rectangle) && ((Rectangle)((Canvas)Container).Children[i]).Tag != null &&
                    (((Rectangle)((Canvas)Container).Children[i]).Tag.ToString() == "@srvCroc" || ((Rectangle)((Canvas)Container).Children[i]).Tag.ToString() == "@srvShape" || ((Rectangle)((Canvas)Container).Children[i]).Tag.ToString() == "@sysShape")))
                {
                    //se l'oggetto è il lock lo segno nel risultato finale
                    if (((Canvas)Container).Children[i].GetType() == typeof(ElementoLock))
                    {
                        // A lock replaces the empty state or is added with bitwise OR. The result
                        // depends on child order: a lock seen first and then an element gives
                        // LockInPagCentro, while an element seen first and then a lock gives that
                        // element's flag ORed with LockPosizione.
                        if (_stato == IStatoPage.Vuota)
                        {
                            _stato = IStatoPage.LockPosizione;
                        }
                        else
                        {
                            _stato |= IStatoPage.LockPosizione;
                        }
                        // A lock never counts as content on either half.
                        continue;
                    }
                    // Only the element's top-left corner is tested. If Canvas.Left or Canvas.Top
                    // is unset, the coordinate is NaN, Contains returns false and the element
                    // counts as left.
                    Point pos = new Point(System.Windows.Controls.Canvas.GetLeft(((Canvas)Container).Children[i]), System.Windows.Controls.Canvas.GetTop(((Canvas)Container).Children[i]));
                    //controllo se l'oggetto è in pagina di destra

                    if (DXPointRect.Contains(pos))
                    {
                        if (_stato == IStatoPage.Vuota)
                        {
                            _stato = IStatoPage.InPagCentro;
                        }
                        else
                        {
                            // When the only flag so far is the lock, an element on either half
                            // gives LockInPagCentro rather than an ORed value.
                            if (_stato == IStatoPage.LockPosizione)
                            {
                                _stato = IStatoPage.LockInPagCentro;
                            }
                            else
                            {
                                _stato |= IStatoPage.InPagCentro;
                            }
                        }
                    }
                    else
                    {
                        if (_stato == IStatoPage.Vuota)
                        {
                            _stato = IStatoPage.InPagSinistra;
                        }
                        else
                        {
                            if (_stato == IStatoPage.LockPosizione)
                            {
                                _stato = IStatoPage.LockInPagCentro;
                            }
                            else
                            {

                                _stato |= IStatoPage.InPagSinistra;
                            }
                        }
                    }
                }
            }
            return _stato;
        }
        #endregion

        #region GESTIONE PDF
        /// <summary>
        /// Recupera il documento pdf passato per filename , fa da buffer
        /// </summary>
        /// <param name="pathfile"></param>
        /// <returns></returns>
        public static Document getPDFDocument(string pathfile)
        {
            if (!TallDocs.ContainsKey(pathfile))
            {
                using (FileStream fs = new FileStream(pathfile, FileMode.Open, FileAccess.Read))
                {
                    Document doc = new Document(fs);
                    TallDocs.Add(pathfile, doc);

                }
            }
            return TallDocs[pathfile];
        }
        /// <summary>
        /// With erase set to true, every cached document is dropped first, so this path and all
        /// others are read again from disk on their next request.
        /// </summary>
        public static Document getPDFDocument(string pathfile, bool erase)
        {
            if (erase)
            {
                TallDocs.Clear();
            }
            return getPDFDocument(pathfile);
        }
        /// <summary>
        /// Aggiunge in buffer una pagina e restituisce quella memorizzata
        /// </summary>
        /// <param name="idpage"></param>
        /// <param name="page"></param>
        public static FixedPage AddGetFixedPage(string idpage, FixedPage page, bool IsServer)
        {
            if (IsServer) { return page; }//se fatto dal server non è da memorizzare !!
            if (page != null)
            {
                if (TallPages.ContainsKey(idpage))
                {
                    TallPages[idpage] = page;
                }
                else
                {
                    TallPages.Add(idpage, page);
                }
            }
            if (TallPages.ContainsKey(idpage))
            {
                page = TallPages[idpage];
            }
            // A WPF element can have only one parent. The returned page is therefore detached from
            // its current ElementoPDF host so the caller can attach it somewhere else. The cast
            // expects that host to be an ElementoPDF.
            if (page != null && page.Parent != null)
            {
                ((ElementoPDF)page.Parent).Child = null;
            }
            //e mantiene in buffer solo 10 pagine massimo, se no elimina le prime inserite
            if (TallPages.Count > 10)
            {
                string[] allkeys = new string[0];
                Array.Resize(ref allkeys, TallPages.Count);
                TallPages.Keys.CopyTo(allkeys, 0);
                int i = 0;
                while (TallPages.Count > 10)
                {
                    TallPages.Remove(allkeys[i]);
                    i++;
                }
            }
            return page;
        }
        /// <summary>
        /// Removing an id that is not cached does nothing.
        /// </summary>
        public static void DelGetFixedPage(string idpage)
        {
            TallPages.Remove(idpage);
        }
        #endregion
        /// <summary>
        /// Panel of alignment tools. Its Child must be a Grid with at least thirteen children.
        /// Children 0 to 6 are enabled only when more than one element is selected, children 7 to
        /// 11 only when one or none is, and child 12 is a TextBlock that shows the count.
        /// </summary>
        public static Border alignContainer
        {
            get;
            set;
        }

        static GenericContainer _selecto = null;

        /// <summary>
        /// Multi-selection filled by the rubber band and by clicks, which keep earlier entries only
        /// while Ctrl is held. AllineaTutto uses the last entry as its reference.
        /// </summary>
        static List<FrameworkElement> selectedElements = new List<FrameworkElement>();
        public static GenericContainer SelectedElement
        {
            get
            {
                return _selecto;
            }
            // Cleanup runs only when a non-null selection is cleared and an adorner layer exists.
            // Replacing one element with another skips it, so callers that switch selection
            // restore the old element's look themselves before assigning.
            set
            {
                //Se uno è nullo e l'altro no !!
                if (value == null && _selecto != null && aLayer != null)
                {
                    ((Label)_selecto.TopElement).Visibility = Visibility.Visible;
                    // The getter still returns the old element here, because the field is only
                    // replaced at the end of the setter.
                    Adorner[] adornners = aLayer.GetAdorners(SelectedElement);
                    if (adornners != null)
                    {
                        for (int i = 0; i < adornners.Length; i++)
                        {
                            aLayer.Remove(adornners[i]);
                        }
                    }
                    // Text styling is reset only when the content's exact type is ElementoTesto.
                    // The label overlay goes back to a clear, empty state and the text box becomes
                    // read-only with no visible border.
                    if (_selecto.ContentElement.GetType() == typeof(ElementoTesto))
                    {
                        ((Label)_selecto.TopElement).Opacity = 1;
                        ((Label)_selecto.TopElement).Content = "";
                        ((Label)_selecto.TopElement).Background = new SolidColorBrush(Colors.Transparent);
                        ((RichTextBox)_selecto.ContentElement).Background = new SolidColorBrush(Colors.Transparent);
                        ((RichTextBox)_selecto.ContentElement).BorderBrush = new SolidColorBrush(Colors.Transparent);
                        ((RichTextBox)_selecto.ContentElement).BorderThickness = new Thickness(0);
                        ((Border)(_selecto.ContentElement).Parent).Background = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                        ((RichTextBox)_selecto.ContentElement).IsReadOnly = true;
                        // Clears both the logical focus in the element's focus scope and keyboard
                        // focus, so the text box stops receiving typed input.
                        System.Windows.Input.FocusManager.SetFocusedElement(System.Windows.Input.FocusManager.GetFocusScope(SelectedElement.ContentElement), null);
                        System.Windows.Input.Keyboard.ClearFocus();
                        ((Border)(_selecto.ContentElement).Parent).Visibility = System.Windows.Visibility.Collapsed;
                        ((Border)(_selecto.ContentElement).Parent).Visibility = System.Windows.Visibility.Visible;

                        TextRange tr = new TextRange(
                            ((RichTextBox)_selecto.ContentElement).Document.ContentStart,
                            ((RichTextBox)_selecto.ContentElement).Document.ContentEnd);

                        // The caret rectangle at the end of the document. A Left value below 10
                        // means the content ends near the left edge.
                        Rect docEndPosition = ((RichTextBox)_selecto.ContentElement).Document.ContentEnd.GetCharacterRect(LogicalDirection.Forward);

                        // The content counts as plain text only when no top-level block is a
                        // BlockUIContainer or a Table and no top-level Paragraph holds an
                        // InlineUIContainer. Nested blocks are not inspected.
                        bool isStandard = true;

                        foreach (System.Windows.Documents.Block blocco in ((RichTextBox)_selecto.ContentElement).Document.Blocks)
                        {
                            if (blocco.GetType() == typeof(System.Windows.Documents.BlockUIContainer))
                            {
                                isStandard = false;
                                break;
                            }
                            if (blocco.GetType() == typeof(System.Windows.Documents.Table))
                            {
                                isStandard = false;
                                break;
                            }
                            if (blocco.GetType() == typeof(System.Windows.Documents.Paragraph))
                            {
                                foreach (Inline o in ((System.Windows.Documents.Paragraph)blocco).Inlines)
                                {
                                    if (o is System.Windows.Documents.InlineUIContainer)
                                    {
                                        isStandard = false;
                                        // This break only leaves the inline loop. The outer loop
                                        // goes on, but nothing sets the flag back to true.
                                        break;
                                    }
                                }
                            }


                        }


                        // The placeholder prompt goes back only into an empty, plain-text box. A
                        // box holding just an embedded image also has empty text, but the flag is
                        // false, so the image is kept.
                        if (isStandard && tr.Text.Trim() == "" && docEndPosition.Left < 10)
                        {
                            tr.Text = "<Fai doppio click ed inserisci il tuo testo>";
                        }


                        // For a box without its own border, focus moves to the window element
                        // named pdx and the border brush is cleared. A bordered box keeps its
                        // border.
                        if (!((ElementoTesto)_selecto.ContentElement).isBorder)
                        {
                            ((FrameworkElement)Win.FindName("pdx")).Focus();
                            ((ElementoTesto)_selecto.ContentElement).BorderBrush = new SolidColorBrush(Colors.Transparent);
                        }
                    }
                }

                // Assigned last so that all cleanup above still sees the old selection.
                _selecto = value;
            }
        }

        /// <summary>
        /// Z-index given to the inner element of each new insertion. The GenericContainer wrapper
        /// itself is placed at int.MaxValue - 10.
        /// </summary>
        public static int zIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Passed as-is, along with ControlTemplates, to each BoxAdorner that ShowBoxAdorner
        /// builds.
        /// </summary>
        public static Style[] Styles
        {
            get;
            set;
        }

        public static ControlTemplate[] ControlTemplates
        {
            get;
            set;
        }

        static Window win = null;
        /// <summary>
        /// Each assignment hooks four window handlers, so assign it once: a second assignment, even
        /// of the same window, makes every handler run twice. The getter is private, and only the
        /// focus lookup in the selection setter reads it.
        /// </summary>
        public static Window Win
        {
            private get
            {
                return win;
            }
            set
            {
                win = value;
                value.MouseLeftButtonDown += new MouseButtonEventHandler(win_MouseLeftButtonDown);
                value.MouseLeftButtonUp += new MouseButtonEventHandler(DragFinishedMouseHandler);
                value.MouseMove += new MouseEventHandler(win_MouseMove);
                value.MouseLeave += new MouseEventHandler(win_MouseLeave);
            }
        }

        /// <summary>
        /// Becomes true only after the pointer moves past the system drag threshold while pressed,
        /// so small jitter on a click does not move the element.
        /// </summary>
        public static bool _isDragging = false;
        /// <summary>
        /// Set by a press on the Container and cleared by StopDragging or by the end of a
        /// rubber-band selection.
        /// </summary>
        static bool _isDown = false;
        public static FrameworkElement _container = null;
        /// <summary>
        /// Press point in Container coordinates. It is the fixed corner of the rubber band and the
        /// origin of each drag offset.
        /// </summary>
        static Point _startPoint;
        /// <summary>
        /// Canvas position of the element at press time, set by ShowBoxAdorner and by each click on
        /// an element.
        /// </summary>
        static double _originalLeft;
        static double _originalTop;

        /// <summary>
        /// With the button held, moving the mouse either stretches a selection box, when nothing is
        /// selected, or drags the selected element.
        /// </summary>
        static void win_MouseMove(object sender, MouseEventArgs e)
        {


            if (_isDown )
            {
                if (SelectedElement == null)
                {

                    // The box is looked up by name in the Container's namescope. It is created and
                    // registered only once, then reused, and DragFinishedMouseHandler shrinks it
                    // to zero size after each use.
                    Border dragSelectionBorder = (Border)Container.FindName("dragSelectionBorder");

                    if (dragSelectionBorder == null)
                    {
                        dragSelectionBorder = new Border();
                        Container.RegisterName("dragSelectionBorder", dragSelectionBorder);

                        ((Canvas)Container).Children.Add(dragSelectionBorder);
                        dragSelectionBorder.Opacity = 0.5;
                        dragSelectionBorder.BorderBrush = new SolidColorBrush(Colors.Blue);
                        dragSelectionBorder.BorderThickness = new Thickness(1);
                        dragSelectionBorder.Background = new SolidColorBrush(Colors.LightBlue);
                        dragSelectionBorder.CornerRadius = new CornerRadius(1);
                    }

                    double left, top, width,height;
                    var mousePos = Mouse.GetPosition(Container);
                    var end = _startPoint;

                    // Builds a box with positive size from any drag direction. From a start of
                    // 100,80 to a pointer at 40,120, the box gets left 40, width 60, top 80 and
                    // height 40.
                    if (mousePos.X < end.X)
                    {
                        left = mousePos.X;
                        width = end.X - mousePos.X;
                    }
                    else
                    {
                        left = end.X;
                        width = mousePos.X - end.X;
                    }

                    if (mousePos.Y < end.Y)
                    {
                        top = mousePos.Y;
                        height = end.Y - mousePos.Y;
                    }
                    else
                    {
                        top = end.Y;
                        height = mousePos.Y - end.Y;
                    }

                    Canvas.SetLeft(dragSelectionBorder, left);
                    Canvas.SetTop(dragSelectionBorder, top);
                    dragSelectionBorder.Width = width;
                    dragSelectionBorder.Height = height;
                    // Kept on top of all content so the box stays visible while it is being drawn.
                    Panel.SetZIndex(dragSelectionBorder, int.MaxValue);
              
                }
                else
                {
                    Adorner[] adornners = null;
                    if (SelectedElement != null && aLayer != null)
                    {
                        adornners = aLayer.GetAdorners(SelectedElement);
                    }
                    // Dragging needs adorners on the selection. A selected element with no
                    // adorners in the layer does not move.
                    if (SelectedElement != null && adornners != null && _isDown)
                    {

                        if (!_isDragging)
                        {
                            // The check is either-axis: moving past the threshold horizontally or
                            // vertically is enough.
                            if (
                            Math.Abs(e.GetPosition(Container).X - _startPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
                                Math.Abs(e.GetPosition(Container).Y - _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                            {
                                _isDragging = true;
                            }

                        }

                        if (_isDragging)
                        {
                            Point position = Mouse.GetPosition(Container);
                            if (SelectedElement == null) { return; }
                            // Keeps the grab offset so the element does not jump under the cursor.
                            // With an original Left of 200, a press at X 250 and the pointer at X
                            // 300, the new Left is 300 - (250 - 200) = 250, a move of exactly 50.
                            Canvas.SetTop(SelectedElement, position.Y - (_startPoint.Y - _originalTop));
                            Canvas.SetLeft(SelectedElement, position.X - (_startPoint.X - _originalLeft));

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Set by ShowBoxAdorner. It stays null until an element has been shown with adorners, and
        /// while it is null a window press does not clear the selection.
        /// </summary>
        static AdornerLayer aLayer=null;
        /// <summary>
        /// Clears the selection on a window-level press. Presses that the Container's preview
        /// handler marks as handled never reach this handler, because WPF raises the paired
        /// bubbling event with the same handled state. Any exception from the cleanup is swallowed.
        /// </summary>
        static void win_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            if (isErased) { return; }

            try
            {
                if (aLayer == null) { return; }
                if (SelectedElement != null)
                {
                    SelectedElement = null;
                }
            }
            catch (Exception )
            {

            }
        }
        /// <summary>
        /// Leaving the window ends the press, so coming back with the button up does not resume a
        /// drag.
        /// </summary>
        static void win_MouseLeave(object sender, MouseEventArgs e)
        {
            StopDragging();
        }

        /// <summary>
        /// Does nothing unless a press is active. Otherwise it clears both flags and notifies
        /// Modifica once.
        /// </summary>
        static void StopDragging()
        {
            if (_isDown)
            {

                _isDown = false;
                _isDragging = false;

                if (Modifica != null) { Modifica(); }

            }
        }

        /// <summary>
        /// Must be a Canvas, because every method casts it. The setter hooks the press and release
        /// preview handlers. Null is stored without hooking anything, and assigning the same canvas
        /// again adds a second copy of each handler.
        /// </summary>
        public static FrameworkElement Container
        {
            get
            {
                return _container;
            }
            set
            {
                _container = value;
                if (_container == null) { return; }
                _container.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(container_PreviewMouseLeftButtonDown);
                _container.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(DragFinishedMouseHandler);
            }
        }
       
        /// <summary>
        /// Runs on release from both the window and the Container, so it can run twice for one
        /// release. On the second run the box already has zero width and the press flag is already
        /// false. With no selection it ends the rubber band and returns; otherwise it ends a drag
        /// through StopDragging.
        /// </summary>
        static void DragFinishedMouseHandler(object sender, MouseButtonEventArgs e)
        {
            if (SelectedElement == null)
            {
                Border dragSelectionBorder = (Border)Container.FindName("dragSelectionBorder");

                    // A click with no drag leaves the box missing or at zero width. Only the press
                    // flag is cleared then, and Modifica is not called.
                    if ( dragSelectionBorder != null && dragSelectionBorder.Width > 0)
                    {
                       selectedElements.Clear();
                        SelectedElement = null;
                        foreach (var element in ((Canvas)Container).Children)
                        {
                            if (element is GenericContainer || element is ElementoContainer || element is ElementoImage || element is ElementoTesto)
                            {
                                // For each element, both diagonals of its rectangle are mapped
                                // into Container space. Under a rotation the two bounding rects
                                // differ, and the element is selected if either one meets the box.
                                GeneralTransform trans =((FrameworkElement)element).TransformToAncestor(Container);
                                Rect bounds1 = new Rect(trans.Transform(new Point(0, 0)), trans.Transform(new Point(((FrameworkElement)element).ActualWidth, ((FrameworkElement)element).ActualHeight)));
                                Rect bounds2 = new Rect(trans.Transform(new Point(((FrameworkElement)element).ActualWidth, 0)), trans.Transform(new Point(0, ((FrameworkElement)element).ActualHeight)));
                                var transform = dragSelectionBorder.TransformToVisual(Container);
                                var orign = transform.Transform(new Point(0, 0));
                                var fine = transform.Transform(new Point(dragSelectionBorder.ActualWidth, dragSelectionBorder.ActualHeight));
                                Rect marker = new Rect(orign, fine);

                                // Rect.Intersect returns Rect.Empty when the rects do not meet.
                                // Rects that only touch at an edge still meet, so an element whose
                                // edge touches the box is selected.
                                bounds1 = Rect.Intersect(bounds1, marker);
                                bounds2 = Rect.Intersect(bounds2, marker);

                                if (!bounds1.IsEmpty || !bounds2.IsEmpty)
                                {
                                    selectedElements.Add((FrameworkElement)element);
                                }
                            }
                        }
                       
                        // Shrinks the box so the next release does not select again from a stale
                        // rectangle.
                        dragSelectionBorder.Width =0;
                        dragSelectionBorder.Height = 0;
                        if (selectedElements.Count > 0)
                        {
                            // The last element hit becomes the single selection only if it is a
                            // GenericContainer. Otherwise the selection stays null from the reset
                            // above, while the list keeps its entries.
                            if (selectedElements[selectedElements.Count - 1] is GenericContainer)
                                SelectedElement = (GenericContainer)selectedElements[selectedElements.Count - 1];
                            if (alignContainer != null)
                            {
                                alignContainer.Visibility = System.Windows.Visibility.Visible;
                                ((TextBlock)((Grid)alignContainer.Child).Children[12]).Text = selectedElements.Count.ToString() + " Elementi";
                                if (selectedElements.Count > 1)
                                {
                                    ((TextBlock)((Grid)alignContainer.Child).Children[12]).Visibility = Visibility.Visible;
                                }
                                else ((TextBlock)((Grid)alignContainer.Child).Children[12]).Visibility = Visibility.Collapsed;
                                ((Grid)alignContainer.Child).Children[0].IsEnabled = selectedElements.Count > 1;
                                ((Grid)alignContainer.Child).Children[1].IsEnabled = selectedElements.Count > 1;
                                ((Grid)alignContainer.Child).Children[2].IsEnabled = selectedElements.Count > 1;
                                ((Grid)alignContainer.Child).Children[3].IsEnabled = selectedElements.Count > 1;
                                ((Grid)alignContainer.Child).Children[4].IsEnabled = selectedElements.Count > 1;
                                ((Grid)alignContainer.Child).Children[5].IsEnabled = selectedElements.Count > 1;
                                ((Grid)alignContainer.Child).Children[6].IsEnabled = selectedElements.Count > 1;
                                ((Grid)alignContainer.Child).Children[7].IsEnabled = selectedElements.Count <= 1;
                                ((Grid)alignContainer.Child).Children[8].IsEnabled = selectedElements.Count <= 1;
                                ((Grid)alignContainer.Child).Children[9].IsEnabled = selectedElements.Count <= 1;
                                ((Grid)alignContainer.Child).Children[10].IsEnabled = selectedElements.Count <= 1;
                                ((Grid)alignContainer.Child).Children[11].IsEnabled = selectedElements.Count <= 1;
                            }

                            }
                            // Adorners appear only when the selection step produced a
                            // GenericContainer.
                            if (SelectedElement != null)
                                 ShowBoxAdorner();
                            
                        
                    }
                    _isDown=false;
                
                return;
            }
            StopDragging();
            
            
        }

        static void DelCrocini()
        {
            if (Container != null)
            {
                if ((Rectangle)Container.FindName("taglioLeftR") != null)
                {
                    ((Canvas)Container).UnregisterName("taglioLeftR");
                    ((Canvas)Container).Children.Remove(rectTaglioLeftR);
                }
                if ((Rectangle)Container.FindName("taglioLeft") != null)
                {
                    ((Canvas)Container).UnregisterName("taglioLeft");
                    ((Canvas)Container).Children.Remove(rectTaglioLeft);
                }
                if ((Rectangle)Container.FindName("taglioRightR") != null)
                {
                    ((Canvas)Container).UnregisterName("taglioRightR");
                    ((Canvas)Container).Children.Remove(rectTaglioRightR);
                }
                if ((Rectangle)Container.FindName("taglioRight") != null)
                {
                    ((Canvas)Container).UnregisterName("taglioRight");
                    ((Canvas)Container).Children.Remove(rectTaglioRight);
                }
                if ((Rectangle)Container.FindName("taglioBottom") != null)
                {
                    ((Canvas)Container).UnregisterName("taglioBottom");
                    ((Canvas)Container).Children.Remove(rectTaglioLeft);
                }
                if ((Rectangle)Container.FindName("taglioBottomR") != null)
                {
                    ((Canvas)Container).UnregisterName("taglioBottomR");
                    ((Canvas)Container).Children.Remove(rectTaglioBottomR);
                }
                if ((Rectangle)Container.FindName("taglioTopR") != null)
                {
                    ((Canvas)Container).UnregisterName("taglioTopR");
                    ((Canvas)Container).Children.Remove(rectTaglioBottom);
                }
                if ((Rectangle)Container.FindName("taglioTopR") != null)
                {
                    ((Canvas)Container).UnregisterName("taglioTopR");
                    ((Canvas)Container).Children.Remove(rectTaglioTopR);
                }
                if ((Rectangle)Container.FindName("taglioTop") != null)
                {
                    ((Canvas)Container).UnregisterName("taglioTop");
                    ((Canvas)Container).Children.Remove(rectTaglioTop);
                }
                if ((Rectangle)Container.FindName("taglioImage") != null)
                {
                    ((Canvas)Container).UnregisterName("taglioImage");
                    ((Canvas)Container).Children.Remove(rectTaglioLeft);
                }
                
                if ((Rectangle)Container.FindName("bordoLeft") != null)
                {
                    ((Canvas)Container).UnregisterName("bordoLeft");
                    ((Canvas)Container).Children.Remove(rectTaglioLeft);
                }
                if ((Rectangle)Container.FindName("bordoright") != null)
                {
                    ((Canvas)Container).UnregisterName("bordoright");
                    ((Canvas)Container).Children.Remove(rectTaglioLeft);
                }
                if ((Rectangle)Container.FindName("TaglioCenter") != null)
                {
                    ((Canvas)Container).UnregisterName("TaglioCenter");
                    ((Canvas)Container).Children.Remove(rectTaglioLeft);
                }

                // Collected first and removed afterwards, because the Children collection cannot
                // change during a foreach over it.
                List<FrameworkElement> daeliminare = new List<FrameworkElement>();
                foreach (FrameworkElement o in ((Canvas)Container).Children)
                {
                    if (o.Tag != null)
                    {
                        if (o.Tag.ToString() == "@srvCroc")
                        {
                            daeliminare.Add(o);
                        }
                    }
                }
                foreach (FrameworkElement o in daeliminare)
                {
                    ((Canvas)Container).Children.Remove(o);
                }
            }
            //Contenitore Cordino e Centro
            if (rectTaglioLeftR.Parent != null)
                ((Canvas)rectTaglioLeftR.Parent).Children.Remove(rectTaglioLeftR);
            if (rectTaglioRightR.Parent != null)
                ((Canvas)rectTaglioRightR.Parent).Children.Remove(rectTaglioRightR);
            if (rectTaglioBottomR.Parent != null)
                ((Canvas)rectTaglioBottomR.Parent).Children.Remove(rectTaglioBottomR);
            if (rectTaglioTopR.Parent != null)
                ((Canvas)rectTaglioTopR.Parent).Children.Remove(rectTaglioTopR);
            if (rectTaglioTop.Parent != null)
                ((Canvas)rectTaglioTop.Parent).Children.Remove(rectTaglioTop);
            if (rectTaglioImage.Parent != null)
                ((Canvas)rectTaglioImage.Parent).Children.Remove(rectTaglioImage);
           
            if (bordoLeft.Parent != null)
                ((Canvas)bordoLeft.Parent).Children.Remove(bordoLeft);
            if (bordoright.Parent != null)
                ((Canvas)bordoright.Parent).Children.Remove(bordoright);
            if (rectTaglioCenter.Parent != null)
                ((Canvas)rectTaglioCenter.Parent).Children.Remove(rectTaglioCenter);

        }
        /// <summary>
        /// Overlay rectangles are single shared instances reused by every CropMarks call. An
        /// element can have only one parent, so each one is detached before it is added to the
        /// current Container.
        /// </summary>
        static Rectangle rectTaglioTop = new Rectangle();
        static Rectangle rectTaglioBottom = new Rectangle();
        static Rectangle rectTaglioLeft = new Rectangle();
        static Rectangle rectTaglioRight = new Rectangle();
        static Rectangle rectTaglioImage = new Rectangle();

        static Rectangle rectTaglioTopR = new Rectangle();
        static Rectangle rectTaglioBottomR = new Rectangle();
        static Rectangle rectTaglioLeftR = new Rectangle();
        static Rectangle rectTaglioRightR = new Rectangle();
        static Rectangle rectTaglioCenter = new Rectangle();

        static Rectangle bordoLeft = new Rectangle();
        static Rectangle bordoright = new Rectangle();
        public static void CropMarks(bool Crop, Rect AreaCrop, double incertezza, bool showcentro, bool showinnercentro)
        {
            DelCrocini();
            if (Crop)
            {
                BitmapImage TallViewskin = new BitmapImage();
                TallViewskin.BeginInit();
                // OnLoad reads the whole image at EndInit, so the brush does not keep the resource
                // stream open.
                TallViewskin.CacheOption = BitmapCacheOption.OnLoad;
                TallViewskin.UriSource = new Uri("pack://application:,,,/TorvoLin;component/Images/transform_crop.png", UriKind.RelativeOrAbsolute);
                TallViewskin.EndInit();
                
                rectTaglioImage.Fill = new ImageBrush(TallViewskin);

                // The hotspot covers the top-left margin plus the tolerance. It has no Canvas
                // position, so it renders at the canvas origin.
                rectTaglioImage.Width = AreaCrop.Left+ incertezza;
                rectTaglioImage.Height = AreaCrop.Top + incertezza;
                rectTaglioImage.Tag = "@srvCroc";
                // The handler is removed before it is added again, so repeated calls leave exactly
                // one subscription.
                rectTaglioImage.MouseLeftButtonDown -= new MouseButtonEventHandler(rectTaglioImage_MouseLeftButtonDown);
                rectTaglioImage.MouseLeftButtonDown += new MouseButtonEventHandler(rectTaglioImage_MouseLeftButtonDown);
                rectTaglioImage.Name = "taglioImage";
                rectTaglioImage.Cursor = System.Windows.Input.Cursors.Hand;
                bordoLeft.Tag = "@srvCroc";
                bordoLeft.Name = "bordoLeft";
                // With AreaCrop at Left 20, Top 30, Width 400, Height 300, so that Right is 420
                // and Bottom is 330, the left frame is (20 + 420) / 2 - 2 = 218 wide and 360 tall
                // at Left 1. The right frame is 219 wide at Left 219.
                bordoLeft.Width = (AreaCrop.Left +  AreaCrop.Right ) / 2 - 2;
                bordoLeft.Height = AreaCrop.Top + AreaCrop.Bottom;
                bordoLeft.Stroke = new SolidColorBrush(Colors.Black);
                bordoLeft.StrokeThickness =1.5;


                bordoright.Tag = "@srvCroc";
                bordoright.Name = "bordoright";
                bordoright.Width = (AreaCrop.Left +  AreaCrop.Right ) / 2 - 1;
                bordoright.Height = AreaCrop.Top +  AreaCrop.Bottom;
                bordoright.Stroke = new SolidColorBrush(Colors.Black);
                bordoright.StrokeThickness = 1.5;


                System.Windows.Controls.Canvas.SetLeft(bordoLeft, 1);
                System.Windows.Controls.Canvas.SetLeft(bordoright, (AreaCrop.Left +  AreaCrop.Right ) / 2 - 1);

                rectTaglioTopR.Tag = "@srvCroc";
                rectTaglioTopR.Name = "taglioTopR";
                // With that same area and a tolerance of 5, the top band is 400 + 40 + 2 = 442
                // wide and 35 tall. The bottom band has the same size and sits at Top 300 + 30 - 5
                // = 325.
                rectTaglioTopR.Width = AreaCrop.Width + (AreaCrop.Left * 2) + 2;
                rectTaglioTopR.Height = AreaCrop.Top + incertezza;
                rectTaglioTopR.Fill = new SolidColorBrush(Colors.Red);
                rectTaglioTopR.Opacity = 0.2;
                rectTaglioBottomR.Tag = "@srvCroc";
                rectTaglioBottomR.Name = "taglioBottomR";
                rectTaglioBottomR.Width = AreaCrop.Width + AreaCrop.Left * 2 + 2;
                rectTaglioBottomR.Height = AreaCrop.Top + incertezza;
                rectTaglioBottomR.Fill = new SolidColorBrush(Colors.Red);
                rectTaglioBottomR.Opacity = 0.2;
                System.Windows.Controls.Canvas.SetTop(rectTaglioBottomR, AreaCrop.Height  + AreaCrop.Top  - incertezza); ;
                rectTaglioLeftR.Tag = "@srvCroc";
                rectTaglioLeftR.Name = "taglioLeftR";
                // The side bands start just below the top band, at Top 35, and are 300 - 10 = 290
                // tall. The left band is 25 wide, and the right band is 27 wide at Left 400 + 20 -
                // 5 = 415.
                rectTaglioLeftR.Width = AreaCrop.Left  +  incertezza;
                rectTaglioLeftR.Height = AreaCrop.Height - incertezza * 2;
                rectTaglioLeftR.Fill = new SolidColorBrush(Colors.Red);
                rectTaglioLeftR.Opacity = 0.2;
                System.Windows.Controls.Canvas.SetTop(rectTaglioLeftR, rectTaglioTopR.Height);
                rectTaglioRightR.Tag = "@srvCroc";
                rectTaglioRightR.Name = "taglioRightR";
                rectTaglioRightR.Width = AreaCrop.Left + incertezza + 2;
                rectTaglioRightR.Height = AreaCrop.Height - incertezza * 2;
                rectTaglioRightR.Fill = new SolidColorBrush(Colors.Red);
                rectTaglioRightR.Opacity = 0.2;
                System.Windows.Controls.Canvas.SetTop(rectTaglioRightR, rectTaglioTopR.Height);
                System.Windows.Controls.Canvas.SetLeft(rectTaglioRightR, AreaCrop.Width + AreaCrop.Left - incertezza);

                //InteresseCentro
                rectTaglioCenter.Tag = "@srvCroc";
                rectTaglioCenter.Name = "TaglioCenter";
                rectTaglioCenter.Opacity = 0.8;
                // The strip is a fixed 80 wide and is centred on the crop area's middle. With the
                // example area its Left is 20 + 200 - 40 = 180, and its height is 360.
                rectTaglioCenter.Width = 80;
                rectTaglioCenter.Height = AreaCrop.Top + AreaCrop.Bottom;
                
                
                TallViewskin = new BitmapImage();
                TallViewskin.BeginInit();
                TallViewskin.CacheOption = BitmapCacheOption.OnLoad;
                TallViewskin.UriSource = new Uri("pack://application:,,,/TorvoLin;component/Images/cord.png", UriKind.RelativeOrAbsolute);
                TallViewskin.EndInit();

                rectTaglioCenter.Fill = new ImageBrush(TallViewskin);
                ((ImageBrush)rectTaglioCenter.Fill).Stretch = System.Windows.Media.Stretch.Fill;
                
                System.Windows.Controls.Canvas.SetTop(rectTaglioCenter, 0);
                System.Windows.Controls.Canvas.SetLeft(rectTaglioCenter, (AreaCrop.Left +  AreaCrop.Width / 2) - rectTaglioCenter.Width / 2);

                rectTaglioTop.Tag = "@srvCroc";
                rectTaglioTop.Name = "taglioTop";
                // These first size and position values are replaced a few lines below. The final
                // outline matches the crop area exactly: 400 by 300 at 20,30, drawn with a dashed
                // red stroke.
                rectTaglioTop.Width = Math.Round(AreaCrop.Width + (AreaCrop.Left * 2)) + 2;
                rectTaglioTop.Height = AreaCrop.Top + 2;
                System.Windows.Controls.Canvas.SetTop(rectTaglioTop, -1);
                System.Windows.Controls.Canvas.SetLeft(rectTaglioTop, -1);
                rectTaglioTop.Width = Math.Round( AreaCrop.Width);
                rectTaglioTop.Height = AreaCrop.Height ;
                System.Windows.Controls.Canvas.SetTop(rectTaglioTop, AreaCrop.Top);
                System.Windows.Controls.Canvas.SetLeft(rectTaglioTop, AreaCrop.Left);
                rectTaglioTop.StrokeDashArray = new DoubleCollection() { 10 };
                rectTaglioTop.Stroke = new SolidColorBrush(Colors.Red);
                rectTaglioTop.StrokeThickness = 1;

                if (rectTaglioLeftR.Parent != null)
                    ((Canvas)rectTaglioLeftR.Parent).Children.Remove(rectTaglioLeftR);
                Container.RegisterName(rectTaglioLeftR.Name, rectTaglioLeftR);
                ((Canvas)Container).Children.Add(rectTaglioLeftR);

                if (rectTaglioRightR.Parent != null)
                    ((Canvas)rectTaglioRightR.Parent).Children.Remove(rectTaglioRightR);
                Container.RegisterName(rectTaglioRightR.Name, rectTaglioRightR);
                ((Canvas)Container).Children.Add(rectTaglioRightR);

                if (rectTaglioBottomR.Parent != null)
                    ((Canvas)rectTaglioBottomR.Parent).Children.Remove(rectTaglioBottomR);
                Container.RegisterName(rectTaglioBottomR.Name, rectTaglioBottomR);
                ((Canvas)Container).Children.Add(rectTaglioBottomR);

                if (rectTaglioTopR.Parent != null)
                    ((Canvas)rectTaglioTopR.Parent).Children.Remove(rectTaglioTopR);
                Container.RegisterName(rectTaglioTopR.Name, rectTaglioTopR);
                ((Canvas)Container).Children.Add(rectTaglioTopR);

                if (rectTaglioTop.Parent != null)
                    ((Canvas)rectTaglioTop.Parent).Children.Remove(rectTaglioTop);
                Container.RegisterName(rectTaglioTop.Name, rectTaglioTop);
                ((Canvas)Container).Children.Add(rectTaglioTop);

                // The highest z-index keeps the overlays above every element, including new
                // containers placed at int.MaxValue - 10.
                Panel.SetZIndex(rectTaglioLeftR, int.MaxValue);
                Panel.SetZIndex(rectTaglioRightR, int.MaxValue);
                Panel.SetZIndex(rectTaglioBottomR, int.MaxValue);
                Panel.SetZIndex(rectTaglioTopR, int.MaxValue);

                Panel.SetZIndex(rectTaglioTop, int.MaxValue);

                Panel.SetZIndex(rectTaglioImage, int.MaxValue);
                // With hit testing off, clicks pass through the overlays to the elements beneath.
                rectTaglioLeftR.IsHitTestVisible = false;
                rectTaglioRightR.IsHitTestVisible = false;
                rectTaglioBottomR.IsHitTestVisible = false;
                rectTaglioTopR.IsHitTestVisible = false;
                rectTaglioTop.IsHitTestVisible = false;
                rectTaglioImage.IsHitTestVisible = false;

                if (rectTaglioImage.Parent != null)
                    ((Canvas)rectTaglioImage.Parent).Children.Remove(rectTaglioImage);
                Container.RegisterName(rectTaglioImage.Name, rectTaglioImage);
                ((Canvas)Container).Children.Add(rectTaglioImage);
                // The frames are drawn only when showcentro is true, and the centre strip also
                // needs showinnercentro. Without the strip, the frames are dimmed to 0.6 opacity.
                if (showcentro)
                {
                    if (bordoLeft.Parent != null)
                        ((Canvas)bordoLeft.Parent).Children.Remove(bordoLeft);
                    Container.RegisterName(bordoLeft.Name, bordoLeft);
                    ((Canvas)Container).Children.Add(bordoLeft);

                    if (bordoright.Parent != null)
                        ((Canvas)bordoright.Parent).Children.Remove(bordoright);
                    Container.RegisterName(bordoright.Name, bordoright);
                    ((Canvas)Container).Children.Add(bordoright);
                    if (showinnercentro)
                    {
                        if (rectTaglioCenter.Parent != null)
                            ((Canvas)rectTaglioCenter.Parent).Children.Remove(rectTaglioCenter);
                        Container.RegisterName(rectTaglioCenter.Name, rectTaglioCenter);
                        ((Canvas)Container).Children.Add(rectTaglioCenter);
                    }
                    Panel.SetZIndex(bordoLeft, int.MaxValue);
                    Panel.SetZIndex(bordoright, int.MaxValue);
                    Panel.SetZIndex(rectTaglioCenter, int.MaxValue);
                    bordoLeft.IsHitTestVisible = false;
                    bordoright.IsHitTestVisible = false;
                    if (!showinnercentro)
                    {
                        bordoLeft.Opacity = 0.6;
                        bordoright.Opacity = 0.6;
                    }
                    rectTaglioCenter.IsHitTestVisible = false;
                }
            }
        }
        /// <summary>
        /// Opens help through the host callback when one is set.
        /// </summary>
        static void rectTaglioImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (openHelp != null)
            {
                openHelp();
            }
        }

        /// <summary>
        /// Takes every adorner off the current selection without changing the selection itself. It
        /// does nothing when there is no selection or no cached layer, and exceptions are
        /// swallowed.
        /// </summary>
        public static void RemoveBoxAdorner()
        {
            try
            {
                if (SelectedElement == null) { return; }
                if (aLayer == null) { return; }
                Adorner[] adornners = aLayer.GetAdorners(SelectedElement);
                if (adornners == null) { return; }

                for (int i = 0; i < adornners.Length; i++)
                {
                    aLayer.Remove(adornners[i]);
                }

            }
            catch (Exception)
            { }

        }

        /// <summary>
        /// Records the element's position for dragging, centres its render-transform origin so
        /// rotation and scaling pivot on the middle, and caches its adorner layer. It then adds one
        /// BoxAdorner and does not remove existing ones, so callers call RemoveBoxAdorner first.
        /// </summary>
        public static void ShowBoxAdorner()
        {
            if (SelectedElement == null) { return; }
            _originalLeft = Canvas.GetLeft(SelectedElement);
            _originalTop = Canvas.GetTop(SelectedElement);
            SelectedElement.RenderTransformOrigin = new Point(0.5, 0.5);
            // GetAdornerLayer returns null when no adorner decorator is above the element. That
            // null overwrites any previously cached layer and turns off window-click deselection.
            aLayer = AdornerLayer.GetAdornerLayer(SelectedElement);
            if (aLayer != null)
            {
                aLayer.Add(new BoxAdorner(SelectedElement, Styles, ControlTemplates) { deleteFunction = deleteFunction, Menu = Menu, modifiedFunction = Modifica });
            }

            // Only image containers get the image menu. Every other type has no context menu of
            // its own, and the general menu goes to the adorner instead.
            SelectedElement.ContextMenu = null;
            if (SelectedElement.Type == GenericContainerType.Image)
            {
                SelectedElement.ContextMenu = MenuImg;
            }


        }

        /// <summary>
        /// Aligns or resizes the multi-selection against its last entry. With several entries the
        /// last is the reference and is left alone. With a single entry that element is processed
        /// against itself, so only the page-centring cases move it.
        /// </summary>
        public static void AllineaTutto(ObjectAlign align, Size tela)
        {
            if (selectedElements.Count == 0) { return; }
            int daRimuovere = 0;
            if (selectedElements.Count > 1)
                daRimuovere = 1;
            for (int i = 0; i < selectedElements.Count - daRimuovere; i++)
            {
                // The aspect ratio is taken before any size change, from the rendered sizes.
                double ratio = selectedElements[i].ActualWidth / selectedElements[i].ActualHeight;
                // An unset Width or Height is NaN. It is pinned to the rendered size so the
                // arithmetic below has real numbers to work with.
                if (double.IsNaN(selectedElements[i].Height))
                    selectedElements[i].Height = selectedElements[i].ActualHeight;
                if (double.IsNaN(selectedElements[i].Width))
                    selectedElements[i].Width = selectedElements[i].ActualWidth;
                switch (align)
                {
                    case ObjectAlign.Left:
                        Canvas.SetLeft(selectedElements[i], Canvas.GetLeft(selectedElements[selectedElements.Count - 1]));
                        break;
                    case ObjectAlign.Top:
                        Canvas.SetTop(selectedElements[i], Canvas.GetTop(selectedElements[selectedElements.Count - 1]));
                        break;
                    // Right edges meet: with the reference at Left 100 and 200 wide, an element 50
                    // wide moves to Left 100 + 200 - 50 = 250.
                    case ObjectAlign.Right:
                        Canvas.SetLeft(selectedElements[i], Canvas.GetLeft(selectedElements[selectedElements.Count - 1]) + selectedElements[selectedElements.Count - 1].ActualWidth - selectedElements[i].ActualWidth);
                        break;
                    case ObjectAlign.Bottom:
                        Canvas.SetTop(selectedElements[i], Canvas.GetTop(selectedElements[selectedElements.Count - 1]) + selectedElements[selectedElements.Count - 1].ActualHeight - selectedElements[i].ActualHeight);
                        break;
                    // The centring cases use the reference's Width and Height properties, not the
                    // element's own size, so every processed element gets the same top-left
                    // corner.
                    case ObjectAlign.CenterVerticalHorizzontal:
                        Canvas.SetTop(selectedElements[i], tela.Height / 2 - selectedElements[selectedElements.Count - 1].Height / 2);
                        Canvas.SetLeft(selectedElements[i], tela.Width / 2 - selectedElements[selectedElements.Count - 1].Width / 2);
                        break;
                    case ObjectAlign.CenterVertical:
                        Canvas.SetTop(selectedElements[i], tela.Height / 2 - selectedElements[selectedElements.Count - 1].Height / 2);
                        break;
                    case ObjectAlign.CenterHorizzontal:
                        Canvas.SetLeft(selectedElements[i], tela.Width / 2 - selectedElements[selectedElements.Count - 1].Width / 2);
                        break;
                    // Centres on the left half of the page. On a 1000 by 600 canvas with a 200 by
                    // 100 reference, Top is 300 - 50 = 250 and Left is 250 - 100 = 150. CenterDX
                    // adds half the width, giving Left 650.
                    case ObjectAlign.CenterSX:
                        Canvas.SetTop(selectedElements[i], tela.Height / 2 - selectedElements[selectedElements.Count - 1].Height / 2);
                        Canvas.SetLeft(selectedElements[i], (tela.Width / 4) - selectedElements[selectedElements.Count - 1].Width / 2);
                        break;
                    case ObjectAlign.CenterDX:
                        Canvas.SetTop(selectedElements[i], tela.Height / 2 - selectedElements[selectedElements.Count - 1].Height / 2);
                        Canvas.SetLeft(selectedElements[i], (tela.Width / 2) + ((tela.Width / 4) - selectedElements[selectedElements.Count - 1].Width / 2));
                        break;
                    // Takes the reference's rendered width. Images and nested containers keep
                    // their ratio: with a reference 300 wide, a 150 by 100 element with ratio 1.5
                    // becomes 300 by 200. Other content keeps its height.
                    case ObjectAlign.SizeHorizzontal:
                        selectedElements[i].Width = selectedElements[selectedElements.Count - 1].ActualWidth;
                        if (((GenericContainer)selectedElements[i]).ContentElement is ElementoImage || ((GenericContainer)selectedElements[i]).ContentElement is ElementoContainer)
                        {
                            selectedElements[i].Height = selectedElements[i].Width / ratio;
                            ((GenericContainer)selectedElements[i]).ContentElement.Height = ((GenericContainer)selectedElements[i]).ContentElement.Width / ratio;
                        }
                        break;
                    case ObjectAlign.SizeVertical:
                        selectedElements[i].Height = selectedElements[selectedElements.Count - 1].ActualHeight;
                        if (((GenericContainer)selectedElements[i]).ContentElement is ElementoImage || ((GenericContainer)selectedElements[i]).ContentElement is ElementoContainer)
                        {
                            selectedElements[i].Width = selectedElements[i].Height * ratio;
                            ((GenericContainer)selectedElements[i]).ContentElement.Width = ((GenericContainer)selectedElements[i]).ContentElement.Height * ratio;
                        }
                        break;
                    // Width always comes from the reference. Images and containers derive height
                    // from their ratio, and others take the reference height. Finally the inner
                    // content width is recomputed from its height and the ratio in every case.
                    case ObjectAlign.SizeAll:
                        selectedElements[i].Width = selectedElements[selectedElements.Count - 1].ActualWidth;
                        if (((GenericContainer)selectedElements[i]).ContentElement is ElementoImage || ((GenericContainer)selectedElements[i]).ContentElement is ElementoContainer)
                        {
                            selectedElements[i].Height = selectedElements[i].Width / ratio;
                            ((GenericContainer)selectedElements[i]).ContentElement.Height = ((GenericContainer)selectedElements[i]).ContentElement.Width / ratio;
                        }
                        else
                        {
                            selectedElements[i].Height = selectedElements[selectedElements.Count - 1].ActualHeight;
                        }
                        ((GenericContainer)selectedElements[i]).ContentElement.Width = ((GenericContainer)selectedElements[i]).ContentElement.Height * ratio;
                        break;

                }
            }
        }

        /// <summary>
        /// Decides what a press on the canvas means: select, switch selection, enter text editing
        /// on a double click, or deselect on empty canvas. It records the press for dragging and
        /// updates the multi-selection and the alignment panel.
        /// </summary>
        static void container_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement hitObject = null;
            // A press on an element's ElementoUp overlay stands for its parent container. Any
            // other child source only records the press and returns without marking the event
            // handled. A press on the bare Container leaves the hit object null.
            if (e.Source is ElementoUp)
            {
                hitObject = (FrameworkElement)((ElementoUp)e.Source).Parent;
            }
            else if (e.Source != Container)
            {
                _isDown = true;
                _startPoint = e.GetPosition(Container);
                return;
            }


            if (hitObject != null)
            {
                // The first click of a double click has already selected the element. That is why
                // this branch can read SelectedElement directly and switch it into edit mode. It
                // returns before the press flag is set, so a double click never starts a drag.
                if (e.ClickCount == 2 && ((GenericContainer)hitObject).Type == GenericContainerType.Text)
                {
                    RemoveBoxAdorner();
                    ((RichTextBox)((GenericContainer)hitObject).ContentElement).IsEnabled = true;
                    ((RichTextBox)((GenericContainer)hitObject).ContentElement).IsReadOnly = false;

                    Keyboard.Focus(((GenericContainer)hitObject).ContentElement);
                    if (SelectedElement.Type == GenericContainerType.Text)
                    {
                        if (SetTextElenment != null) { SetTextElenment(); }
                        if (!((ElementoTesto)SelectedElement.ContentElement).isBorder)
                        {
                            ((ElementoTesto)SelectedElement.ContentElement).BorderBrush = ((ElementoTesto)SelectedElement.ContentElement).defaultborderbrush;
                        }
                        // The menu callback fires only when the pointer lies inside the text
                        // element's own canvas rectangle.
                        Rect scrollPosition = new Rect(Canvas.GetLeft(((ElementoTesto)SelectedElement.ContentElement)), Canvas.GetTop(((ElementoTesto)SelectedElement.ContentElement)), ((ElementoTesto)SelectedElement.ContentElement).Width, ((ElementoTesto)SelectedElement.ContentElement).Height);

                        if (scrollPosition.Contains(Mouse.GetPosition(Container)))
                        {

                            if (AttivaMenu != null)
                            {
                                AttivaMenu();
                            }

                        }
                        TextRange tr = new TextRange(((ElementoTesto)SelectedElement.ContentElement).Document.ContentStart, ((ElementoTesto)SelectedElement.ContentElement).Document.ContentEnd);

                        // Either placeholder prompt is erased and the font set to 19 so typing
                        // starts in an empty box. Text the user has written is left as it is.
                        if (tr.Text.Trim() == "<Fai doppio click ed inserisci il tuo testo>" || tr.Text.Trim() == "<Fai click ed inserisci il tuo testo>")
                        {
                            ((ElementoTesto)SelectedElement.ContentElement).FontSize = 19;
                            tr.Text = "";

                        }
                        ((GenericContainer)hitObject).TopElement.Visibility = System.Windows.Visibility.Collapsed;

                    }
                    e.Handled = true;
                    return;
                }

                // First selection: the text element gets its editing look, a grey background and a
                // translucent label prompting a double click. The Container then takes focus.
                if (SelectedElement == null)
                {

                    RemoveBoxAdorner();
                    SelectedElement = (GenericContainer)hitObject;
                    ShowBoxAdorner();
                    if (SelectedElement.Type == GenericContainerType.Text)
                    {
                        ((RichTextBox)((GenericContainer)hitObject).ContentElement).IsEnabled = true;
                        ((RichTextBox)((GenericContainer)hitObject).ContentElement).IsReadOnly = false;

                        ((Border)SelectedElement.ContentElement.Parent).Background = new SolidColorBrush(Color.FromArgb(255, 198, 198, 198));
                        ((Label)((GenericContainer)hitObject).TopElement).Content = new Viewbox() { IsHitTestVisible = false, Child = new TextBlock() { Text = "Fai doppio click per modificare il testo", Foreground = new SolidColorBrush(Colors.Black) } };
                        ((Label)((GenericContainer)hitObject).TopElement).Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                        ((Label)((GenericContainer)hitObject).TopElement).VerticalContentAlignment = VerticalAlignment.Center;
                        ((Label)((GenericContainer)hitObject).TopElement).Opacity = 0.7;
                        Keyboard.Focus(((GenericContainer)hitObject).ContentElement);

                    }
                    Container.Focus();
                }
                else
                {

                    // When switching from one element to another, the old text element's
                    // read-only, transparent look is restored here, because the selection setter
                    // skips cleanup when the new value is not null.
                    if (SelectedElement != hitObject)
                    {
                        if (SelectedElement.Type == GenericContainerType.Text)
                        {
                            SelectedElement.TopElement.Visibility = System.Windows.Visibility.Visible;
                            ((RichTextBox)SelectedElement.ContentElement).Background = new SolidColorBrush(Colors.Transparent);
                            ((Border)SelectedElement.ContentElement.Parent).Background = new SolidColorBrush(Colors.Transparent);

                            ((RichTextBox)SelectedElement.ContentElement).IsReadOnly = true;
                            System.Windows.Input.FocusManager.SetFocusedElement(System.Windows.Input.FocusManager.GetFocusScope(SelectedElement.ContentElement), null);
                            System.Windows.Input.Keyboard.ClearFocus();
                            SelectedElement.TopElement.Opacity = 1;
                            ((Label)SelectedElement.TopElement).Background = new SolidColorBrush(Colors.Transparent);
                            ((Label)SelectedElement.TopElement).Content = "";
                        }
                        RemoveBoxAdorner();

                        SelectedElement = (GenericContainer)hitObject;
                        ShowBoxAdorner();
                        if (focusEnabled != null)
                        {
                            focusEnabled();
                        }
                    }

                    // Clicking the already selected element again only reapplies the text editing
                    // look.
                    if (SelectedElement.Type == GenericContainerType.Text)
                    {
                        ((RichTextBox)((GenericContainer)hitObject).ContentElement).IsEnabled = true;
                        ((RichTextBox)((GenericContainer)hitObject).ContentElement).IsReadOnly = false;
                        ((Border)((GenericContainer)hitObject).ContentElement.Parent).Background = new SolidColorBrush(Color.FromArgb(255, 198, 198, 198));
                        ((Label)((GenericContainer)hitObject).TopElement).Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                        ((Label)((GenericContainer)hitObject).TopElement).Content = new Viewbox() { IsHitTestVisible = false, Child = new TextBlock() { Text = "Fai doppio click per modificare il testo", Foreground = new SolidColorBrush(Colors.Black) } };
                        ((Label)((GenericContainer)hitObject).TopElement).VerticalContentAlignment = VerticalAlignment.Center;
                        ((Label)((GenericContainer)hitObject).TopElement).Opacity = 0.7;
                        Keyboard.Focus(((GenericContainer)hitObject).ContentElement);
                    }
                }

                // These values feed win_MouseMove, so a drag starts from the element's current
                // position.
                _isDown = true;
                _startPoint = e.GetPosition(Container);
                _originalLeft = Canvas.GetLeft(hitObject);
                _originalTop = Canvas.GetTop(hitObject);
            }
            else
            {
                if (SelectedElement != null)
                {
                    if (SelectedElement.Type == GenericContainerType.Text)
                    {
                        SelectedElement.TopElement.Visibility = System.Windows.Visibility.Visible;
                        ((RichTextBox)SelectedElement.ContentElement).IsReadOnly = true;
                        ((RichTextBox)SelectedElement.ContentElement).Background = new SolidColorBrush(Colors.Transparent);
                        ((Border)SelectedElement.ContentElement.Parent).Background = new SolidColorBrush(Colors.Transparent);
                        System.Windows.Input.FocusManager.SetFocusedElement(System.Windows.Input.FocusManager.GetFocusScope(SelectedElement.ContentElement), null);
                        System.Windows.Input.Keyboard.ClearFocus();
                        SelectedElement.TopElement.Opacity = 1;
                        ((Label)SelectedElement.TopElement).Background = new SolidColorBrush(Colors.Transparent);
                        ((Label)SelectedElement.TopElement).Content = "";
                    }
                }
                
                // Clearing the selection also runs the setter's cleanup, restoring the placeholder
                // when the box is empty.
                SelectedElement = null;
                if (focusEnabled != null)
                {
                    focusEnabled();
                }

            }
            // The list is kept only when Control is the sole modifier, so Ctrl+Shift starts over.
            // Holding Ctrl while clicking A and then B gives the list A, B, with B as the
            // alignment reference.
            if (System.Windows.Input.Keyboard.Modifiers != ModifierKeys.Control)
            {
                selectedElements.Clear();
            }
            // The hit object is null on a bare-canvas press, which still differs from the
            // Container, so the panel is shown then with the current count. The panel collapses
            // only when an ElementoUp sits directly on the Container.
            if (hitObject != Container)
            {
                if (hitObject is GenericContainer && !selectedElements.Contains(hitObject))
                {
                    selectedElements.Add(hitObject);
                }
                if (alignContainer != null)
                {
                    alignContainer.Visibility = System.Windows.Visibility.Visible;
                    ((TextBlock)((Grid)alignContainer.Child).Children[12]).Text = selectedElements.Count.ToString() + " Elementi";
                    if (selectedElements.Count > 1)
                    {
                        ((TextBlock)((Grid)alignContainer.Child).Children[12]).Visibility = Visibility.Visible;
                    }
                    else ((TextBlock)((Grid)alignContainer.Child).Children[12]).Visibility = Visibility.Collapsed;
                    ((Grid)alignContainer.Child).Children[0].IsEnabled = selectedElements.Count > 1;
                    ((Grid)alignContainer.Child).Children[1].IsEnabled = selectedElements.Count > 1;
                    ((Grid)alignContainer.Child).Children[2].IsEnabled = selectedElements.Count > 1;
                    ((Grid)alignContainer.Child).Children[3].IsEnabled = selectedElements.Count > 1;
                    ((Grid)alignContainer.Child).Children[4].IsEnabled = selectedElements.Count > 1;
                    ((Grid)alignContainer.Child).Children[5].IsEnabled = selectedElements.Count > 1;
                    ((Grid)alignContainer.Child).Children[6].IsEnabled = selectedElements.Count > 1;
                    ((Grid)alignContainer.Child).Children[7].IsEnabled = selectedElements.Count <= 1;
                    ((Grid)alignContainer.Child).Children[8].IsEnabled = selectedElements.Count <= 1;
                    ((Grid)alignContainer.Child).Children[9].IsEnabled = selectedElements.Count <= 1;
                    ((Grid)alignContainer.Child).Children[10].IsEnabled = selectedElements.Count <= 1;
                    ((Grid)alignContainer.Child).Children[11].IsEnabled = selectedElements.Count <= 1;
                }


            }
            else if (alignContainer != null )
            {
                alignContainer.Visibility = System.Windows.Visibility.Collapsed;
            }
            // Marks the press as handled so the window's own press handler does not clear the
            // selection just made.
            e.Handled = true;
            _isDown = true;
            _isDown = true;
            _startPoint = e.GetPosition(Container);
        }

        /// <summary>
        /// Same as the full overload, using the current delete callback.
        /// </summary>
        public static GenericContainer AddElement(Oggetti elementType, Object[] Options, System.Windows.Point Position)
        {
            return AddElement(elementType, Options, deleteFunction, Position);
        }
        /// <summary>
        /// Creates an element at Position, wraps it in a GenericContainer on the Container, records
        /// it for undo and notifies the host. It returns the wrapper, or null when no Container is
        /// set. The selection is cleared both before and after.
        /// </summary>
        public static GenericContainer AddElement(Oggetti elementType, Object[] Options, DeleteElemento DeleteFunction, System.Windows.Point Position)
        {
            
            SelectedElement = null;
            if (Container == null) { return null; }
            FrameworkElement nuovo = new FrameworkElement();

            switch (elementType)
            {
                case Oggetti.Foto:
                    // Options[0] is passed as the source string, and Options[1] is passed for both
                    // integer arguments. Options[2] and Options[3] become the page quality and
                    // photo quality. The img_ name prefix is the one CancellaContenuto searches
                    // for.
                    nuovo = new ElementoImage(Options[0].ToString(), Convert.ToInt32(Options[1]), Convert.ToInt32(Options[1])) { 
                        Name = "img_" + CommonData.Utility.RemoveSpecialCharacters( System.Guid.NewGuid().ToString()), 
                        QualityPage =Convert.ToDouble(Options[2]), 
                        QualityFoto=Convert.ToDouble( Options[3]) };
                    break;
                case Oggetti.CasellaTesto:
                    nuovo = new ElementoTesto() { Name = "rch_" + CommonData.Utility.RemoveSpecialCharacters(System.Guid.NewGuid().ToString()) };
                    // Options[0] is a reference width. With 500 the text box becomes 350 wide and
                    // Math.Round(350 / 3) = 117 tall.
                    nuovo.Width = Math.Round(Convert.ToDouble( Options[0]) * 70d / 100d);
                    nuovo.Height = Math.Round(nuovo.Width / 3);
                    break;
                // Rectangle and ellipse requests fall through with the plain FrameworkElement
                // created above, which draws nothing.
                case Oggetti.Rettangolo:
                    break;
                case Oggetti.Ellisse:
                    break;
            }
            if (DeleteFunction != null)
            {
                deleteFunction = DeleteFunction;
            }
            nuovo.RenderTransformOrigin = new Point(.5, .5);

            // Transforms apply in the group's order: rotate, then scale, then skew.
            nuovo.RenderTransform = new TransformGroup();

            ((TransformGroup)nuovo.RenderTransform).Children.Add(new System.Windows.Media.RotateTransform());
            ((TransformGroup)nuovo.RenderTransform).Children.Add(new System.Windows.Media.ScaleTransform());
            ((TransformGroup)nuovo.RenderTransform).Children.Add(new System.Windows.Media.SkewTransform());
            nuovo.MinWidth = nuovo.MinHeight = 40;

            // A default Rect has zero size at 0,0. When several locks exist, the last one found
            // wins.
            Rect marker = new Rect();
            foreach (ElementoLock l in CommonData.Utility.FindVisualChildren<ElementoLock>(Container))
            {
                marker = new Rect(Canvas.GetLeft(l), Canvas.GetTop(l), l.Width, l.Height);
            }
            foreach (ElementoPDF l in CommonData.Utility.FindVisualChildren<ElementoPDF>(Container))
            {
                // Every PDF placeholder still in Segnaposto state is rendered on each insertion.
                if (l.Stato == ElementoPDF.IStato.Segnaposto)
                {
                    l.ShowPDF(l.Name);
                }
                
            }

            // Al centro ci deve essere il lock quindi ali bisogna aggiungegli la larghezza del lock
            if (marker.Contains(Position))
            {
                Position.X += marker.Width;
            }
            
            Canvas.SetLeft(nuovo, Position.X);
            Canvas.SetTop(nuovo, Position.Y);
            Panel.SetZIndex(nuovo, zIndex);
            GenericContainer gc = new GenericContainer(nuovo);
            ((Canvas)Container).Children.Add(gc);
            // The wrapper sits just below the crop overlays at int.MaxValue, so new elements
            // appear above older content but under the overlays.
            Panel.SetZIndex(gc, int.MaxValue - 10);
            ChangeRepresentationObject changeRepresentation = UndoRedoObject.MakeChangeRepresentationObjectForInsert(nuovo);
            UndoRedoObject.InsertObjectforUndoRedo(changeRepresentation);
            if (Modifica != null) { Modifica(); }
            SelectedElement = null;

            if (aggiornaZindex != null)
            {
                aggiornaZindex();
            }

            return gc;
        }
        /// <summary>
        /// Shrinks the font by reductionStep from maximumFontSize until the text's measured height
        /// fits the container height minus the vertical margins minus 10, or the size is no longer
        /// above minimumFontSize. No width limit is set, so lines are not wrapped and only explicit
        /// line breaks add height.
        /// </summary>
        public static double CalculateMaximumFontSize(double maximumFontSize, double minimumFontSize, double reductionStep, string text, FontFamily fontFamily, Size containerAreaSize, Thickness containerInnerMargin)
        {
            double fontSize = maximumFontSize;

            FormattedText formattedText = new FormattedText(text, System.Globalization.CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), fontSize, Brushes.Black);

            double controlHeightWithInnerMargin = containerAreaSize.Height - (containerInnerMargin.Top + containerInnerMargin.Bottom) - 10;

            if (formattedText.Height > controlHeightWithInnerMargin)
            {
                // The minimum is checked only after each step, so the result can fall below it by
                // up to one step. With a maximum of 40, a step of 2 and a minimum of 11, a text
                // that never fits ends at 10. The step must be positive, or the loop never ends
                // while the text is too tall.
                do
                {
                    fontSize = fontSize - reductionStep;
                    formattedText.SetFontSize(fontSize);
                } while (formattedText.Height > controlHeightWithInnerMargin && fontSize > minimumFontSize);
            }

            return fontSize;
        }
    }

}
