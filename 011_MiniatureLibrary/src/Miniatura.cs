/*
 * Turns a WPF element, or already encoded image bytes, into a thumbnail: a JPEG byte array plus a
 * frozen BitmapImage, with property-change notifications so a bound list can show it. Rendering
 * scales the page so its longer side fits an 800 by 600 box, draws a white background, the
 * element, optional overlays and shading chosen by TipoMiniatura, and can blank half the page.
 * Titles, page numbers and control visibilities are recomputed from the item's position in
 * ParentCollection and in the filtered ParentCollectionPage list. Setting IndexPage or
 * MeseCalendario re-runs the IndexPageTitolo setter, which in turn refreshes IndexPageDX and
 * IndexPageSX, so ParentCollection must be assigned before any of these is touched.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Documents;
using System.Windows.Controls;
using System.ComponentModel.Design;
using System.Windows.Media.Media3D;

namespace MiniatureLibrary
{
    /// <summary>
    /// A bindable thumbnail entry; every bindable setter raises PropertyChanged with its own name,
    /// and some also raise the names of properties derived from it.
    /// </summary>
    public class Miniatura : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given property name; does nothing when no handler is
        /// attached.
        /// </summary>
        protected virtual void NotifyPropertyChanged(String strInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }

        /// <summary>
        /// Public entry point for the protected raise, so code holding a Miniatura can make
        /// bindings re-read a property that changed without going through its setter.
        /// </summary>
        public void Notifica(String strInfo)
        {
            NotifyPropertyChanged(strInfo);
        }

        /// <summary>
        /// Thumbnail kinds. Only Copertina, Calendario, None, PaginaSingola, PaginaDoppia,
        /// PaginaDoppiaLinea and the FaceOff kinds are tested in this class; Calendario and
        /// CALENDARIO are separate values, so checks against Calendario do not match CALENDARIO.
        /// </summary>
        public enum ITipoMiniatura
        {
            None,
            Copertina,
            PaginaDoppia,
            FaceOffFront,
            FaceOffBack,
            PaginaSingola,
            PaginaDoppiaLinea,
            Calendario,
            FaceOffGriffe,
            FaceOffPro,
            CALENDARIO,
            CUSTOM,
            DoppiaDx,
            DoppiaSx,
            FaceOffSemplice,
            FaceOffSfoliatoSemplice,
            Fotolibro,
            Fototessera,
            Full,
            GreenUpEight,
            GreenUpSix,
            Italiana,
            JustPage,
            Left,
            LeftRight,
            Libro,
            MesePdf,
            Modella,
            Normale,
            Pag,
            Pagina,
            PaginaMargineInterno,
            PaginaSingolaTagliata,
            PagineNormali,
            ParaContinuaDx,
            ParaContinuaSx,
            Personalizzata,
            Ph_ClassicoSx,
            Ph_ContiguoEmbedded,
            Ph_ContiguoSx,
            Ph_FaceOffSingolo,
            Ph_Faceoff,
            Ph_Guanciale,
            Ph_HybridBlackLine_LibroSx,
            Posteriore,
            PrimapaginaNODivisore,
            PrimapaginaSIDivisore,
            Prodotto,
            Retro,
            Rettangolo,
            Right,
            SecondaWithLockEffect,
            SenzaLockEffect,
            Sfondo,
            SingolaPaginaLibro,
            SmallMd,
            SmallRight,
            StaticJPG,
            Step2Composer,
            TMPages_Book,
            Top,
            UpDown,
            Verde,
            Verso,
            finale,

            // The composer's names for the kinds above: a cover (Cop), a face-off page (FaceOff), the
            // Griffe composer's first dedication (FaceOffPrimaDedica), and the pages of a double or
            // single page divider (Doppia, Singola).
            Cop = Copertina,
            /// <summary>
            /// Each alias shares its target's value, so a thumbnail created as FaceOff passes every
            /// check written against FaceOffFront, and likewise for the other aliases.
            /// </summary>
            FaceOff = FaceOffFront,
            FaceOffPrimaDedica = FaceOffGriffe,
            Doppia = PaginaDoppia,
            Singola = PaginaSingola
        };

        #region –ProprietÖ Bindable




        /// <summary>
        /// Width over height of the rendered page, set by the byte constructor and VisualToImage
        /// and forced to 1 when it comes out as 0; MaxHeight divides by it.
        /// </summary>
        public double ratio = 1;

        /// <summary>
        /// _oldWidth keeps the width from before the last MaxWidth assignment; MaxHeight compares
        /// against it.
        /// </summary>
        private double _MaxWidth = 200, _oldWidth = 200;


        bool isSolaLettura = false;
        /// <summary>
        /// The setter only re-announces IndexPageTitolo; the read-only collapse of move and delete
        /// controls happens the next time the IndexPageTitolo setter runs.
        /// </summary>
        public bool IsSolaLettura
        {
            get
            {
                return isSolaLettura;
            }
            set
            {
                isSolaLettura = value;
                NotifyPropertyChanged("IsSolaLettura");
                NotifyPropertyChanged("IndexPageTitolo");
            }
        }
        Visibility opacity = Visibility.Collapsed;
        /// <summary>
        /// Holds a Visibility value, Collapsed by default, and is bound under this name.
        /// </summary>
        public Visibility Opacity
        {
            get
            {
                return opacity;
            }
            set
            {
                opacity = value;
                NotifyPropertyChanged("Opacity");
            }
        }
        /// <summary>
        /// Storing the previous width before the new one lets MaxHeight detect growth; the height
        /// and canvas notifications follow because those values are derived from the width.
        /// </summary>
        public double MaxWidth { get { return _MaxWidth; } set { _oldWidth = _MaxWidth; _MaxWidth = value; NotifyPropertyChanged("MaxWidth"); NotifyPropertyChanged("MaxHeight"); NotifyPropertyChanged("CanvasSizeWidth"); NotifyPropertyChanged("CanvasSizeHeight"); } }
        /// <summary>
        /// Height is width divided by ratio, capped at the previous width by shrinking MaxWidth
        /// from inside the getter. With width 200, old width 200 and ratio 0.5, 200/0.5 = 400
        /// exceeds 200, so MaxWidth becomes 100 and 100/0.5 = 200 is returned; with ratio 2, 100 is
        /// returned unchanged.
        /// </summary>
        public double MaxHeight
        {
            get
            {
                if (_MaxWidth / ratio > _oldWidth)
                { MaxWidth = _MaxWidth * ratio; }
                return _MaxWidth / ratio;
            }
        }


        /// <summary>
        /// A zero dimension means unset: CanvasSizeHeight and CanvasSizeWidth then fall back to
        /// MaxHeight and MaxWidth, so reading CanvasSizeHeight can trigger MaxHeight's width
        /// adjustment.
        /// </summary>
        Size canvasSize = new Size(0, 0);
        public Size CanvasSize { get { return canvasSize; } set { canvasSize = value; NotifyPropertyChanged("CanvasSize"); NotifyPropertyChanged("CanvasSizeWidth"); NotifyPropertyChanged("CanvasSizeHeight"); } }
        public double CanvasSizeHeight { get { if (canvasSize.Height == 0) { return MaxHeight; } return canvasSize.Height; } }
        public double CanvasSizeWidth { get { if (canvasSize.Width == 0) { return MaxWidth; } return canvasSize.Width; } }


        string id = "0";
        /// <summary>
        /// Backs IndexPageTitolo; the IndexPageDX and IndexPageSX getters also overwrite it.
        /// </summary>
        string titolo = "0";
        /// <summary>
        /// Backing values for ODrag, WDrag and HDrag.
        /// </summary>
        double _WDrag, _HDrag, _ODrag;

        /// <summary>
        /// These fields start at Visibility.Visible, the enum's default value, until a setter or
        /// IndexPageTitolo changes them.
        /// </summary>
        Visibility ispocket;
        Visibility showelimina;
        Visibility visibile;
        Visibility pageindexvisible;
        Visibility pageIndexDxVisible;
        Visibility spostapagevisible;
        Visibility modificapagevisible;

        /// <summary>
        /// Given to the constructors; becomes PageIndexVisible for ordinary pages and switches on
        /// the spine shading and centre line when rendering double pages.
        /// </summary>
        Visibility visIndex;

        BitmapImage image;

        Visibility testopocketvisibile = Visibility.Collapsed;
        string testopocket = " Escludi ";

        Visibility pocketModificabile = Visibility.Collapsed;

        /// <summary>
        /// An empty string means no month label; IndexPageTitolo branches on it being non-empty.
        /// </summary>
        string _MeseCalendario = "";







        #endregion 

        #region Costruttori

        /// <summary>
        /// Leaves Image null, ratio 1 and TipoMiniatura None, the enum's default value.
        /// </summary>
        public Miniatura() { }
        /// <summary>
        /// The kind and visIndex are assigned before rendering because VisualToImage chooses
        /// placeholder text, shading and centre lines from them.
        /// </summary>
        public Miniatura(FrameworkElement Image, ITipoMiniatura Tipo, Size sz, Visibility visIndex, ModePage ModeDrawPage,List<FrameworkElement> img=null)
        {
            TipoMiniatura = Tipo;
            this.visIndex = visIndex;
            VisualToImage(Image, sz, ModeDrawPage,img);
        }

        /// <summary>
        /// Keeps the given bytes as ImageByte and decodes them for display, with the decode width
        /// capped at 800 pixels.
        /// </summary>
        public Miniatura(Byte[] Byte, ITipoMiniatura Tipo,Visibility visIndex)
        {
            this.visIndex = visIndex;
            TipoMiniatura = Tipo;
            ImageByte = Byte;
            // OnLoad caching reads the whole stream during EndInit, so the stream can be closed
            // afterwards; freezing makes the image read-only and usable from other threads.
            using (MemoryStream ms = new MemoryStream(ImageByte))
            {
                Image = new BitmapImage();
                Image.BeginInit();
                Image.StreamSource = ms;
                Image.DecodePixelWidth = 800;
                Image.CacheOption = BitmapCacheOption.OnLoad;
                Image.EndInit();
                // Aspect ratio from the decoded pixels: a 1600x1200 source decodes to 800x600,
                // giving about 1.333.
                ratio = Image.PixelWidth / (double)Image.PixelHeight;
                // A zero ratio would make MaxHeight divide by zero, so it falls back to square.
                if (ratio == 0) { ratio = 1; }
                NotifyPropertyChanged("MaxWidth");
                if (Image.CanFreeze) { Image.Freeze(); }
                ms.Close();
            }
        }

        // Properties

        public ITipoMiniatura TipoMiniatura { get; set; }

        // Proprietà per i bind
        public Byte[] ImageByte { get; set; }
        public BitmapImage Image { get { return image; } set { image = value; NotifyPropertyChanged("Image"); } }
        public Visibility TestoPocketVisibile { get { return testopocketvisibile; } set { testopocketvisibile = value; NotifyPropertyChanged("TestoPocketVisibile"); } }
        public string TestoPocket { get { return testopocket; } set { testopocket = value; NotifyPropertyChanged("TestoPocket"); } }
        public Visibility PocketModificabile { get { return pocketModificabile; } set { pocketModificabile = value; NotifyPropertyChanged("PocketModificabile"); } }
        /// <summary>
        /// Setting IsPocket copies the same visibility into ShowElimina, so the delete control
        /// follows it until ShowElimina is set on its own or IndexPageTitolo collapses it.
        /// </summary>
        public Visibility IsPocket { get { return ispocket; } set { ispocket = value; ShowElimina = ispocket; NotifyPropertyChanged("IsPocket"); } }
        public Visibility ShowElimina { get { return showelimina; } set { showelimina = value; NotifyPropertyChanged("ShowElimina"); } }
        public Visibility Visibile
        {
            get { return visibile; }
            set
            {
                visibile = value;
                NotifyPropertyChanged("Visibile");
            }
        }
        public Visibility PageIndexVisible { get { return pageindexvisible; } set { pageindexvisible = value; NotifyPropertyChanged("PageIndexVisible"); } }
        public Visibility PageIndexDxVisible { get { return pageIndexDxVisible; } set { pageIndexDxVisible = value; NotifyPropertyChanged("PageIndexDxVisible"); } }
        public Visibility SpostaPageVisible { get { return spostapagevisible; } set { spostapagevisible = value; NotifyPropertyChanged("SpostaPageVisible"); } }
        public Visibility ModificaPageVisible { get { return modificapagevisible; } set { modificapagevisible = value; NotifyPropertyChanged("ModificaPageVisible"); } }
        /// <summary>
        /// Assigning a month immediately recomputes the title through the IndexPageTitolo setter,
        /// which needs ParentCollection to be set; MeseCalendario itself raises no notification.
        /// </summary>
        public string MeseCalendario
        {
            get
            {
                return _MeseCalendario;
            }
            set
            {
                _MeseCalendario = value;
                IndexPageTitolo = "";
            }
        }

        /// <summary>
        /// The setter ignores the assigned value and rebuilds the title, AddPage on the parent
        /// collection and the control visibilities from TipoMiniatura, MeseCalendario and the
        /// position in ParentCollection.
        /// </summary>
        public string IndexPageTitolo
        {
            get { return titolo; }

            set
            {
                // With no ParentCollection this throws a NullReferenceException; an item not in
                // the collection gets -1 and takes the non-first branch.
                int index = ParentCollection.IndexOf(this);

                if (index.ToString() == "0")
                {
                    // First item: AddPage starts at 0 and stays 0 for a cover, becomes -1 for
                    // face-off kinds and 1 for an ordinary page; calendar and month-labelled items
                    // also hide the delete control.
                    ParentCollection.AddPage = 0;
                    SpostaPageVisible = Visibility.Collapsed;
                    PageIndexVisible = Visibility.Collapsed;
                    PageIndexDxVisible = Visibility.Collapsed;
                    if (TipoMiniatura == ITipoMiniatura.Copertina) { titolo = "Copertina"; }
                    else if (TipoMiniatura == ITipoMiniatura.FaceOffFront) { ParentCollection.AddPage = -1; titolo = "FaceOff"; }
                    else if (TipoMiniatura == ITipoMiniatura.FaceOffPro) { ParentCollection.AddPage = -1; titolo = "FaceOffPro"; }
                    else if (TipoMiniatura == ITipoMiniatura.FaceOffGriffe) { ParentCollection.AddPage = -1; titolo = "PrimaDedica"; }
                    else if (TipoMiniatura == ITipoMiniatura.Calendario) 
                    { ShowElimina = Visibility.Collapsed; titolo = MeseCalendario != "" ? MeseCalendario : "Calendario"; }
                    else if (MeseCalendario != "") { ShowElimina = Visibility.Collapsed; titolo = MeseCalendario; }
                    else
                    {
                        // An ordinary first page is numbered here: position 0 plus AddPage 1 gives
                        // "Pagina 1", and its index and move controls are shown.
                        ParentCollection.AddPage = 1; titolo = "Pagina " + (ParentCollection.IndexOf(this) + ParentCollection.AddPage);
                        PageIndexVisible = visIndex;
                        PageIndexDxVisible = Visibility.Visible;
                        SpostaPageVisible = Visibility.Visible;
                    }
                }
                else

                    if (TipoMiniatura == ITipoMiniatura.Copertina)
                    {
                        // A cover in any later position keeps its title and hides index and move
                        // controls.
                        titolo = "Copertina";
                        PageIndexVisible = Visibility.Collapsed;
                        PageIndexDxVisible = Visibility.Collapsed;
                        SpostaPageVisible = Visibility.Collapsed;
                    }
                    else if (TipoMiniatura == ITipoMiniatura.FaceOffFront)
                    { ParentCollection.AddPage = -1; titolo = "FaceOff"; PageIndexVisible = Visibility.Collapsed; PageIndexDxVisible = Visibility.Collapsed; SpostaPageVisible = Visibility.Collapsed; }
                    else if (TipoMiniatura == ITipoMiniatura.FaceOffPro)
                    { ParentCollection.AddPage = -1; titolo = "FaceOffPro"; PageIndexVisible = Visibility.Collapsed; PageIndexDxVisible = Visibility.Collapsed; SpostaPageVisible = Visibility.Collapsed; }
                    else if (TipoMiniatura == ITipoMiniatura.FaceOffGriffe)
                    { ParentCollection.AddPage = -1; titolo = "PrimaDedica"; PageIndexVisible = Visibility.Collapsed; PageIndexDxVisible = Visibility.Collapsed; SpostaPageVisible = Visibility.Collapsed; }
                    else if (TipoMiniatura == ITipoMiniatura.Calendario) 
                    {
                        // A calendar page shows its month, or "Calendario" when none is set, and
                        // can't be deleted or moved; only a title equal to RETRO-COP, ignoring
                        // case and outer spaces, also hides the edit control.
                        titolo = MeseCalendario != "" ? MeseCalendario : "Calendario";
                        ShowElimina = Visibility.Collapsed; 
                        PageIndexVisible = Visibility.Collapsed;
                        SpostaPageVisible = Visibility.Collapsed; 
                        PageIndexDxVisible = Visibility.Collapsed;

                        if (titolo.ToUpper().Trim()=="RETRO-COP")
                        {
                            ModificaPageVisible = Visibility.Collapsed; 
                        }
                        else
	                    {
                            ModificaPageVisible = Visibility.Visible; 
	                    }
                        


                    }
                    else if (MeseCalendario != "") 
                    { 
                        // Month-labelled pages of other kinds can't be deleted, and the exact
                        // label "Esterno" also can't be moved.
                        ShowElimina = Visibility.Collapsed; 
                        titolo = MeseCalendario;
                        if (titolo=="Esterno")
	                    {
                            SpostaPageVisible = Visibility.Collapsed; 
	                    }
                    }
                    else
                    {
                        // The trailing space and missing number are expected: the IndexPageDX and
                        // IndexPageSX getters replace this title with "Pagina singola" or "Pagina
                        // doppia" and supply the numbers.
                        titolo = "Pagina ";
                        PageIndexVisible = visIndex;
                        PageIndexDxVisible = Visibility.Visible;
                    }
                // These kinds never show the page index, overriding the branches above; a
                // collapsed index also makes IndexPageDX use single-page numbering.
                if (TipoMiniatura == ITipoMiniatura.Calendario ||
                    TipoMiniatura == ITipoMiniatura.Copertina ||
                    TipoMiniatura == ITipoMiniatura.FaceOffFront ||
                    TipoMiniatura == ITipoMiniatura.FaceOffBack ||
                    TipoMiniatura == ITipoMiniatura.FaceOffGriffe ||
                    TipoMiniatura == ITipoMiniatura.FaceOffPro ||
                    TipoMiniatura == ITipoMiniatura.None ||
                    TipoMiniatura == ITipoMiniatura.PaginaSingola) 
                { PageIndexVisible = Visibility.Collapsed; }
                NotifyPropertyChanged("IndexPageTitolo");
                // Their setters ignore the value and only raise change notifications, so bound
                // page numbers re-read their getters, which may rewrite the title again.
                IndexPageDX = "";
                IndexPageSX = "";
                // Applied last so read-only mode wins over any move or delete visibility set
                // above.
                if (IsSolaLettura) { SpostaPageVisible = Visibility.Collapsed; ShowElimina = Visibility.Collapsed; }
            }
        }

        /// <summary>
        /// ODrag, WDrag and HDrag only store and announce a value; nothing else in this class reads
        /// them.
        /// </summary>
        public double ODrag
        {
            get
            {
                return _ODrag;
            }

            set
            {
                _ODrag = value; NotifyPropertyChanged("ODrag");
            }
        }

        public double WDrag
        {
            get
            {
                return _WDrag;
            }

            set
            {
                _WDrag = value; NotifyPropertyChanged("WDrag");
            }
        }

        public double HDrag
        {
            get
            {
                return _HDrag;
            }

            set
            {
                _HDrag = value; NotifyPropertyChanged("HDrag");
            }
        }

        /// <summary>
        /// Left-hand or single page number, from the 0-based position i in ParentCollectionPage. A
        /// single page shows i+1 and a double page shows 2(i+1)-1, so at i = 2 a single page reads
        /// "3" and a double spread "5". An item whose title lacks "pagina" returns an empty string
        /// at i 0 or below.
        /// </summary>
        public string IndexPageDX
        {
            get
            {
                int i = ParentCollectionPage.IndexOf(this);
                if (!IndexPageTitolo.ToLower().Contains("pagina") && i <= 0) return "";
                // The replacement titles still contain "pagina", so later reads keep treating the
                // item as a page.
                if (IndexPageTitolo.ToLower().Contains("pagina"))
                {
                    if (pageindexvisible == Visibility.Collapsed) { titolo = "Pagina singola"; }
                    else { titolo = "Pagina doppia"; }
                    NotifyPropertyChanged("IndexPageTitolo");
                }
                if (pageindexvisible == Visibility.Collapsed) { return (i + 1).ToString(); }
                return ((i + 1) * 2 - 1).ToString();
            }

            set
            {
                NotifyPropertyChanged("IndexPageDX");
            }
        }

        /// <summary>
        /// Right-hand number of a spread, always 2(i+1) whatever the page mode: at i = 2 this is
        /// "6", pairing with IndexPageDX's "5". Titles are handled the same way as in IndexPageDX.
        /// </summary>
        public string IndexPageSX
        {
            get
            {
                int i = ParentCollectionPage.IndexOf(this);
                if (!IndexPageTitolo.ToLower().Contains("pagina") && i <= 0) return "";
                if (IndexPageTitolo.ToLower().Contains("pagina"))
                {
                    if (pageindexvisible == Visibility.Collapsed) { titolo = "Pagina singola"; }
                    else { titolo = "Pagina doppia"; }
                    NotifyPropertyChanged("IndexPageTitolo");
                }
                return ((i + 1) * 2).ToString();
            }
            set
            {
                {
                    NotifyPropertyChanged("IndexPageSX");
                }
            }
        }

        /// <summary>
        /// The getter gives the 1-based position in the full collection, so the third item reads
        /// "3"; the setter ignores its value, stores the 0-based position text in id and recomputes
        /// the title.
        /// </summary>
        public string IndexPage
        {
            get { return (ParentCollection.IndexOf(this) + 1).ToString(); }
            set
            {
                id = ParentCollection.IndexOf(this).ToString();
                NotifyPropertyChanged("IndexPage"); 
                IndexPageTitolo = "";
            }
        }

        /// <summary>
        /// Must be set before any title or index property is used; it supplies IndexOf, AddPage and
        /// enumeration of its Miniatura items.
        /// </summary>
        public MiniatureCollection ParentCollection { get; set; }

        /// <summary>
        /// Builds a new list on every read, in collection order, dropping covers, calendars,
        /// face-off kinds and None, so page numbers count only content pages.
        /// </summary>
        public List<Miniatura> ParentCollectionPage
        {
            get
            {
                List<Miniatura> tmp = new List<Miniatura>();
                foreach (Miniatura m in this.ParentCollection)
                {
                    if (m.TipoMiniatura != ITipoMiniatura.Copertina && m.TipoMiniatura != ITipoMiniatura.Calendario && m.TipoMiniatura != ITipoMiniatura.FaceOffBack && m.TipoMiniatura != ITipoMiniatura.FaceOffFront && m.TipoMiniatura != ITipoMiniatura.FaceOffGriffe && m.TipoMiniatura != ITipoMiniatura.FaceOffPro && m.TipoMiniatura != ITipoMiniatura.None)
                    { tmp.Add(m); }
                }
                return tmp;
            }
        }

        #endregion

        #region Metodi https://msdn.microsoft.com/en-us/library/aa970049(v=vs.100).aspx

        /// <summary>
        /// Renders the element and its overlays into ImageByte and Image. Any exception is caught
        /// and discarded, so a failed render leaves the earlier Image and ImageByte in place unless
        /// it fails after ImageByte is assigned.
        /// </summary>
        public void VisualToImage(FrameworkElement visual, System.Windows.Size sz, ModePage ModoDrawPage,List<FrameworkElement> img = null)
        {
            try
            {
                // Clipping keeps children that extend past the element's bounds out of what the
                // VisualBrush captures.
                visual.ClipToBounds = true;

                double max_height = sz.Height;
                double max_width = sz.Width;
                // calcola proporzione
                double rat = 1;
                // Zero source dimensions default to 800x600. rat then scales the longer side, or
                // the width when they are equal, to 800 or 600: 2000x1000 gives rat 0.4 and an
                // 800x400 bitmap, while 1000x2000 gives rat 0.3 and a 300x600 bitmap, with ratio 2
                // and 0.5.
                if (max_width == 0) { max_width = 800; }
                if (max_height == 0) { max_height = 600; }
                if (max_width >= max_height)
                {
                    rat = 800 / max_width;
                }
                else
                {
                    rat = 600 / max_height;
                }
                ratio = max_width / max_height;
                NotifyPropertyChanged("MaxWidth");
                if (ratio == 0) { ratio = 1; }

                // calcola limite dimensione immagine

                double h = max_height * rat;
                double w = max_width * rat;


                // Update layout
                visual.Arrange(new Rect(MiniatureManager.SizeSafe(visual.RenderSize.Width,visual.RenderSize.Height)));
                visual.Measure(MiniatureManager.SizeSafe(visual.RenderSize.Width, visual.RenderSize.Height));
                
                // Aggiorna Immagini.. 
                List<FrameworkElement> lib = new List<FrameworkElement>();
                // Only non-null, visible overlays are kept, and Image overlays are also measured
                // at the main element's size.
                if (img != null) 
                { 
                    foreach (FrameworkElement e in img)
                    {
                        if (e != null && e.IsVisible)
                        {
                            if (e is System.Windows.Controls.Image) { lib.Add(e);  lib[lib.Count - 1].Measure(MiniatureManager.SizeSafe(visual.RenderSize.Width, visual.RenderSize.Height)); }
                            else lib.Add(e);
                        }
                    }
                }
          
                
                
                // Pixel size is truncated to whole numbers, so a computed width of 799.9 gives a
                // 799-pixel bitmap.
                RenderTargetBitmap rtb_main = new RenderTargetBitmap((int)w, (int)h, 96d, 96d, PixelFormats.Default);
                VisualBrush vb_main = new VisualBrush(visual);
                
                   // Duplica il resto..
                   List<VisualBrush> vb_lib = new List<VisualBrush>();
                   // The second visibility check repeats the filter above, so every element in lib
                   // gets a brush.
                   if (lib != null)
                   {
                       foreach (FrameworkElement e in lib)
                       {
                           if (e != null && e.IsVisible)
                           {
                               vb_lib.Add(new VisualBrush(e));
                           }
                       }
                   }


                // Crea la canvas attivo..    
                DrawingVisual dw_main = new DrawingVisual();                
           
                // The drawing context must be closed, which the using block below does, before
                // rtb_main renders dw_main.
                DrawingContext cnv = dw_main.RenderOpen();
                
                    
                    // Prepara pennello da inserire nel buffer
                    

                    LinearGradientBrush LB = new LinearGradientBrush();
                    // Horizontal shading darkest at both edges and at the centre and clear just
                    // beside the centre, laid over double pages as a spine effect.
                    LB.StartPoint = new System.Windows.Point(0, 0.5);
                    LB.EndPoint = new System.Windows.Point(1, 0.5);
                    LB.GradientStops.Add(new GradientStop(Color.FromArgb(30, 0, 0, 0), 0));
                    LB.GradientStops.Add(new GradientStop(Color.FromArgb(10, 0, 0, 0), 0.15));
                    LB.GradientStops.Add(new GradientStop(Color.FromArgb(0, 0, 0, 0), 0.47));
                    
                    LB.GradientStops.Add(new GradientStop(Color.FromArgb(30, 0, 0, 0), 0.5));
                    LB.GradientStops.Add(new GradientStop(Color.FromArgb(0, 0, 0, 0), 0.53));
                    LB.GradientStops.Add(new GradientStop(Color.FromArgb(10, 0, 0, 0), 0.85));
                    LB.GradientStops.Add(new GradientStop(Color.FromArgb(30, 0, 0, 0), 1));

                    LinearGradientBrush LB2 = new LinearGradientBrush();
                    LB2.StartPoint = new System.Windows.Point(0, 0.5);
                    LB2.EndPoint = new System.Windows.Point(1, 0.5);
                    LB2.GradientStops.Add(new GradientStop(Color.FromArgb(0, 0, 0, 0), 0));
                    LB2.GradientStops.Add(new GradientStop(Color.FromArgb(0, 0, 0, 0), 0.47));
                    LB2.GradientStops.Add(new GradientStop(Color.FromArgb(125, 0, 0, 0), 0.47));
                    LB2.GradientStops.Add(new GradientStop(Color.FromArgb(0, 0, 0, 0), 0.48));
                    LB2.GradientStops.Add(new GradientStop(Color.FromArgb(0, 0, 0, 0), 0.53));
                    LB2.GradientStops.Add(new GradientStop(Color.FromArgb(125, 0, 0, 0), 0.53));
                    LB2.GradientStops.Add(new GradientStop(Color.FromArgb(0, 0, 0, 0), 0.54));
                    LB2.GradientStops.Add(new GradientStop(Color.FromArgb(0, 0, 0, 0), 1));



                    using (cnv)
                    {
                        // Imposta trasformazione
                        

                        cnv.PushTransform(new ScaleTransform(rat, rat));

                        // All drawing below uses source units (max_width by max_height), and the
                        // scale pushed just above maps them onto the bitmap, so this white
                        // rectangle fills the whole image.
                        cnv.DrawRectangle(new SolidColorBrush(Colors.White), null, new Rect(new Point(),MiniatureManager.SizeSafe(max_width, max_height)));

                        // For face-off kinds whose element is a Canvas, vuoto decides whether to
                        // show a prompt instead of the content. No children means empty; otherwise
                        // it is empty unless the first child is a Grid. For FaceOffGriffe two or
                        // more children always count as content, and FaceOffPro is empty only with
                        // no children. A non-Canvas element is never empty.
                        bool vuoto = false;
                        if (TipoMiniatura == ITipoMiniatura.FaceOffFront || TipoMiniatura == ITipoMiniatura.FaceOffGriffe || TipoMiniatura == ITipoMiniatura.FaceOffPro)
                        {
                            // An optional shared face-off background is drawn under the content or
                            // the prompt.
                            if (MiniatureManager.SfondoFaceOff != null)
                            { cnv.DrawRectangle(MiniatureManager.SfondoFaceOff, null, new Rect(new Point(0, 0), new Point(max_width, max_height))); }


                            if (vb_main.Visual is Canvas)
                            {
                                if ((vb_main.Visual as Canvas).Children.Count == 0) { vuoto = true; }
                                else
                                {
                                  
                                    vuoto = ((vb_main.Visual as Canvas).Children[0] is Grid) ? false : true;
                                    if (TipoMiniatura == ITipoMiniatura.FaceOffGriffe)
                                    {
                                        if ((vb_main.Visual as Canvas).Children.Count >= 2) { vuoto = false; }
                                    }
                                    else if (TipoMiniatura == ITipoMiniatura.FaceOffPro)
                                    {
                                        vuoto = ((vb_main.Visual as Canvas).Children.Count == 0) ? true : false;
                                    }
                                }
                                if (vuoto)
                                {
                                    FormattedText FrmText;
                                    
                                    // FaceOffFront gets a 128-point prompt wrapped at 1300 units
                                    // and placed at (150, 300) in source units. The others get an
                                    // 80-point prompt wrapped at 600, placed at (20/rat, 150/rat);
                                    // the division cancels the scale, so it lands 20 and 150
                                    // pixels into the bitmap.
                                    if (TipoMiniatura == ITipoMiniatura.FaceOffFront)
                                    {
                                        FrmText = new FormattedText("Fai doppio click e personalizza il faceoff del libro", CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 128, new SolidColorBrush(Colors.Black));
                                       
                                    }
                                    else { FrmText = new FormattedText("Fai doppio click ed inserisci la tua dedica", CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 80, new SolidColorBrush(Colors.Black)); }

                                    FrmText.TextAlignment = TextAlignment.Justify;
                                    if (TipoMiniatura == ITipoMiniatura.FaceOffFront)
                                    {
                                        FrmText.MaxTextWidth = 1300;
                                        cnv.DrawText(FrmText, new Point(150, 300));
                                    }
                                    else
                                    {
                                        FrmText.MaxTextWidth = 600;
                                        cnv.DrawText(FrmText,new Point(20/rat,150/rat));
                                    }


                                }
                            }
                        }

                        // For kinds other than face-off, vuoto stays false, so the content is
                        // always drawn.
                        if (!vuoto)
                        {
                            // ombra creazione pagina doppia
                            cnv.DrawRectangle(vb_main, null, new Rect(new Point(0, 0), new Point(max_width, max_height)));

                            // Double pages with a visible index get the spine shading and a 2-unit
                            // black centre line; the width is in source units, so at rat 0.4 it is
                            // 0.8 pixels wide.
                            if (TipoMiniatura == ITipoMiniatura.PaginaDoppia && visIndex == Visibility.Visible)
                            {
                                cnv.DrawRectangle(LB, null, new Rect(new Point(0, 0), new Point(max_width, max_height)));
                                cnv.DrawRectangle(new SolidColorBrush(Colors.Black), null, new Rect(new Point(max_width / 2, 0), MiniatureManager.SizeSafe(2, max_height)));
                            }
                            // PaginaDoppiaLinea gets only a 1-unit centre line.
                            if (TipoMiniatura == ITipoMiniatura.PaginaDoppiaLinea && visIndex == Visibility.Visible)
                            {
                                cnv.DrawRectangle(new SolidColorBrush(Colors.Black), null, new Rect(new Point(max_width / 2, 0), MiniatureManager.SizeSafe(1, max_height)));
                            }


                        }



                        // Overlays are stretched over the whole page on top of the content, in
                        // list order, even when the prompt was drawn.
                        foreach (VisualBrush e in vb_lib)
                        {
                            cnv.DrawRectangle(e, null, new Rect(new Point(0, 0), new Point(max_width, max_height)));
                        }

                        // Half modes paint white over one half last, so they hide content and
                        // overlays alike: HalfDx covers the left half and HalfSx the right half.
                        if (ModoDrawPage == ModePage.HalfDx)
                        {
                            cnv.DrawRectangle(Brushes.White, null, new Rect(new Point(0, 0), new Point(max_width / 2, max_height))); // Half white
                        }
                        if (ModoDrawPage == ModePage.HalfSx)
                        {
                            cnv.DrawRectangle(Brushes.White, null, new Rect(new Point(max_width / 2, 0), new Point(max_width, max_height))); // Half white
                        }

                    }
               
                rtb_main.Render(dw_main);

                // salva come immagine..

                JpegBitmapEncoder encoder= new JpegBitmapEncoder();
                // JPEG at full quality; each ToArray call returns its own array, so ImageByte and
                // B are separate copies of the same bytes.
                MemoryStream ms = new MemoryStream();
                encoder.QualityLevel = 100;
                encoder.Frames.Add(BitmapFrame.Create(rtb_main));
                encoder.Save(ms);
                ImageByte = ms.ToArray();
                Byte[] B = ms.ToArray();
                ms.Close();

                // Decoded the same way as in the byte constructor, so both paths give a fully
                // loaded, frozen image whose stream can be closed.
                using (MemoryStream ms2 = new MemoryStream(B))
                {
                    Image = new BitmapImage();
                    Image.BeginInit();
                    Image.StreamSource = ms2;
                    Image.DecodePixelWidth = 800;
                    Image.CacheOption = BitmapCacheOption.OnLoad;
                    Image.EndInit();
                    ms2.Close();
                    if (Image.CanFreeze) { Image.Freeze(); };
                }

            }
            catch (Exception)
            {
            }
        }

        #endregion
    }

}
