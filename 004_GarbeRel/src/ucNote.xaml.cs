/*
 * Styles a note area, a WPF user control, from a NoteInfo. Once Info is set, a caller runs
 * initucNote. It first calls SetTemaNota to pick brushes and a font from TemaNota. It then builds
 * a tiled background brush from IdType and shows, hides and styles children 0 to 3 of the root
 * Grid by index. Finally it copies colours, font and size into the NoteStyleView held as
 * DataContext, which XAML bindings read. The background brush is returned, and GetBorder hands out
 * Grid child 1. NoteInfo is the serializable settings record.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows;
using CommonData;

namespace GarbeRel
{
	/// <summary>
	/// Interaction logic for ucNote.xaml
	/// </summary>
	public partial class ucNote : UserControl
    {
        /// <summary>
        /// Theme brushes assigned by SetTemaNota; they stay null until it runs, and also when
        /// TemaNota is outside 0 to 9.
        /// </summary>
        Brush        BorderBrush;
        Brush        FestiviBrush;
        Brush        FerialiBrush;
        Brush        TitoloBrush;
        Brush        BarTitoloBrush;
        /// <summary>
        /// Copied from BorderBrush at the end of SetTemaNota and used for the ruled lines, the grid
        /// and the borders.
        /// </summary>
        Brush           LineBrush        { get; set; }
        
        public NoteInfo Info { get; set; }
        
        /// <summary>
        /// Starts as Arial; cases 6, 8 and 9 leave it unchanged, so they keep Arial or whatever an
        /// earlier call assigned.
        /// </summary>
        FontFamily      Font                = new FontFamily("Arial");
        /// <summary>
        /// Defaults to a one-unit bottom edge; only cases 0, 5, 8 and 9 set it to zero, and like
        /// Font it keeps any earlier value otherwise.
        /// </summary>
        Thickness       BarTitoloThickness  = new Thickness(0, 0, 0, 1);

        public ucNote()
        {
            InitializeComponent();

            // Bindings see the NoteStyleView defaults (black, Arial, size 0) until initucNote
            // fills them in; initucNote casts DataContext back to NoteStyleView, so it must not be
            // replaced with another type.
            this.DataContext = new NoteStyleView();
        }

        /// <summary>
        /// Maps Info.TemaNota 0 to 9 to a set of brushes and a font; Info must be set first or this
        /// throws, and any other number assigns nothing before LineBrush is copied.
        /// </summary>
        public void SetTemaNota()
        {
            switch (Info.TemaNota)
            {
                case 0: //Nessuna decorazione
                    BorderBrush         = new SolidColorBrush(Colors.Black);
                    FerialiBrush        = new SolidColorBrush(Colors.Black);
                    FestiviBrush        = new SolidColorBrush(Colors.Red);
                    TitoloBrush         = new SolidColorBrush(Colors.Black);
                    BarTitoloBrush      = new SolidColorBrush(Colors.Transparent);
                    BarTitoloThickness  = new Thickness(0);
                    Font                = new FontFamily("Arial");
                    break;

                case 1: //Datario
                    BorderBrush         = new SolidColorBrush(Colors.LightGray);
                    FerialiBrush        = new SolidColorBrush(Colors.Black);
                    FestiviBrush        = new SolidColorBrush(Colors.Red);
                    TitoloBrush         = new SolidColorBrush(Colors.DimGray);
                    BarTitoloBrush      = new SolidColorBrush(Colors.Silver);
                    // Takes the first embedded font whose lowercased name contains the fragment;
                    // FirstOrDefault gives null when none matches, and that null is then passed on
                    // as the title font.
                    Font                = Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("book")).FirstOrDefault();
                    break;

                case 2: //Agenda
                    BorderBrush         = new SolidColorBrush(Colors.DimGray);
                    FerialiBrush        = new SolidColorBrush(Colors.Black);
                    FestiviBrush        = new SolidColorBrush(Colors.Red);
                    TitoloBrush         = new SolidColorBrush(Colors.Teal);
                    BarTitoloBrush      = new SolidColorBrush(Colors.Teal);
                    Font                = Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("avant")).FirstOrDefault();
                    break;

                case 3: //Quaderno
                    BorderBrush         = new SolidColorBrush(Colors.SteelBlue);
                    FerialiBrush        = new SolidColorBrush(Colors.SteelBlue);
                    FestiviBrush        = new SolidColorBrush(Colors.Red);
                    TitoloBrush         = new SolidColorBrush(Colors.SteelBlue);
                    // Parses the hex pairs at offsets 1, 3 and 5 as base 16, e.g. "66" gives 102,
                    // "99" gives 153 and "cc" gives 204; the trailing space is never read.
                    BarTitoloBrush      = new SolidColorBrush(Color.FromRgb((byte)System.Convert.ToInt32("#6699cc ".Substring(1, 2), 16),
                                                                            (byte)System.Convert.ToInt32("#6699cc ".Substring(3, 2), 16),
                                                                            (byte)System.Convert.ToInt32("#6699cc ".Substring(5, 2), 16)));
                    // Cases 3 and 4 look up the same embedded font.
                    Font                = Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("benguia")).FirstOrDefault();
                    break;

                case 4: //Caro
                    BorderBrush         = new SolidColorBrush(Colors.Pink);
                    FerialiBrush        = new SolidColorBrush(Colors.Brown);
                    FestiviBrush        = new SolidColorBrush(Colors.Red);
                    TitoloBrush         = new SolidColorBrush(Colors.Brown);
                    BarTitoloBrush      = new SolidColorBrush(Colors.Pink);
                    Font                = Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("benguia")).FirstOrDefault();
                    break;

                case 5: //Classico
                    // Alpha 100 out of 255 makes the border a partly transparent black.
                    BorderBrush         = new SolidColorBrush(Color.FromArgb(100,0,0,0));
                    FerialiBrush        = new SolidColorBrush(Colors.Black);
                    FestiviBrush        = new SolidColorBrush(Colors.Red);
                    TitoloBrush         = new SolidColorBrush(Colors.Black);
                    BarTitoloBrush      = new SolidColorBrush(Colors.Transparent);
                    BarTitoloThickness  = new Thickness(0);
                    Font                = Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("swis")).FirstOrDefault();
                    break;

                case 6: //Essenziale
                    BorderBrush         = new SolidColorBrush(Colors.Black);
                    FerialiBrush        = new SolidColorBrush(Colors.Black);
                    FestiviBrush        = new SolidColorBrush(Colors.DimGray);
                    TitoloBrush         = new SolidColorBrush(Colors.DimGray);
                    BarTitoloBrush      = new SolidColorBrush(Colors.Black);
                    break;

                case 7: //Magica
                    BorderBrush         = new SolidColorBrush(Colors.Black);
                    FerialiBrush        = new SolidColorBrush(Colors.Black);
                    FestiviBrush        = new SolidColorBrush(Colors.Red);
                    TitoloBrush         = new SolidColorBrush(Colors.Black);
                    // An angle of 90 degrees runs the gradient vertically, from white to royal
                    // blue.
                    BarTitoloBrush      = new LinearGradientBrush(Colors.White, Colors.RoyalBlue, 90);
                    Font                = new FontFamily("Comic Sans MS");
                    break;

                // Themes 8 and 9 share one plain black-on-transparent style.
                case 8: //Armonica
                case 9: //test
                    BorderBrush         = new SolidColorBrush(Colors.Black);
                    FerialiBrush        = new SolidColorBrush(Colors.Black);
                    FestiviBrush        = new SolidColorBrush(Colors.Red);
                    TitoloBrush         = new SolidColorBrush(Colors.Black);
                    BarTitoloBrush      = new SolidColorBrush(Colors.Transparent);
                    BarTitoloThickness  = new Thickness(0);
                    break;
            }

            // Done after the switch so each theme draws its lines in its border colour; an unknown
            // TemaNota leaves it null on the first call.
            LineBrush = BorderBrush;
        }
        /// <summary>
        /// Needs Info to be set. SetTemaNota runs first because LineBrush, TitoloBrush and Font are
        /// read below. Returns the background that was also applied to Grid children 1 and 3.
        /// </summary>
        public Brush initucNote()
        {
            SetTemaNota();

            ((Border) ((Grid)this.Content).Children[2]).Visibility                                   = Visibility.Collapsed;
            ((StackPanel) ((Grid)this.Content).Children[3]).Visibility                               = Visibility.Collapsed;
            // Children 2 and 3 were just collapsed as defaults, and only IdType 3 and 4 turn them
            // on again. bgBrush stays null for any IdType other than 0, 1, 3 or 4, which clears
            // both backgrounds.
            Brush bgBrush = null;

            // IdType 1 draws squared paper: one L-shaped tile repeated every DimNote units in both
            // directions.
            if (Info.IdType == 1)
            {
                DrawingGroup group   = new DrawingGroup();
                using (DrawingContext dc = group.Open())
                {
                    // The transparent square fixes the drawing's bounds at 19 by 19, so that exact
                    // square is stretched onto each viewport tile.
                    dc.DrawRectangle(new SolidColorBrush(Colors.Transparent), null, new Rect(0, 0, 19, 19));
                    // Traces an L one unit thick along the top and left edges; tiles side by side
                    // close each other's open sides into a grid.
                    dc.DrawGeometry(LineBrush, null, Geometry.Parse("M0,19 L 0,0 19,0 19,1 1,1 1,19Z"));
                }
                
		        
                bgBrush =  new DrawingBrush
                            {
                                Drawing         = group,
                                Viewport        = new Rect(0, 0, Info.DimNote, Info.DimNote),
                                ViewportUnits   = BrushMappingMode.Absolute,
                                TileMode        = TileMode.Tile
                            };
            }

            if (Info.IdType == 0 || Info.IdType == 3 || Info.IdType == 4)
            {
                Canvas canvasRig                = new Canvas();
                canvasRig.Children.Add(new Path{    Stroke = LineBrush,  
                                                    Data = Geometry.Parse("M 0 10 l 10 0")});

                bgBrush =  new VisualBrush
                            {
			                    Visual          = canvasRig, 
			                    Viewport        = new Rect(0, 0, Info.DimNote, Info.DimNote),
			                    ViewportUnits   = BrushMappingMode.Absolute,
			                    Viewbox         = new Rect(0, 0, 10, 10),
			                    ViewboxUnits    = BrushMappingMode.Absolute,
			                    TileMode        = TileMode.Tile
		                    };			    
            }

            // IdType 3 shows the extra border (child 2) in the line colour and removes the
            // thickness of the main border (child 1).
            if (Info.IdType == 3)
            {
                ((Border) ((Grid)this.Content).Children[2]).Visibility                               = Visibility.Visible;
                ((Border)((Grid)this.Content).Children[2]).BorderBrush                               = LineBrush;
                ((Border) ((Grid)this.Content).Children[1]).BorderThickness                          = new Thickness(0);
            }

            // IdType 4 hides the title, main border and extra border and shows the StackPanel
            // instead. The StackPanel gets the same background, offset DimNote from the left and
            // 2×DimNote from the top (20 gives 20 and 40).
            if (Info.IdType == 4)
            {
                ((Viewbox) ((Grid)this.Content).Children[0]).Visibility                                 = Visibility.Collapsed;
                ((Border) ((Grid)this.Content).Children[2]).Visibility                               = Visibility.Collapsed;
                ((Border) ((Grid)this.Content).Children[1]).Visibility                               = Visibility.Collapsed;
                ((StackPanel) ((Grid)this.Content).Children[3]).Visibility                               = Visibility.Visible;
                ((Border)((Grid)this.Content).Children[2]).BorderBrush                               = LineBrush;
                ((Border) ((Grid)this.Content).Children[1]).BorderThickness                          = new Thickness(0);
            }

            ((Border)((Grid)this.Content).Children[1]).BorderBrush                                   = LineBrush;
            ((StackPanel)((Grid)this.Content).Children[3]).Background                                = bgBrush;
            ((StackPanel)((Grid)this.Content).Children[3]).Margin                                    = new Thickness(Info.DimNote, Info.DimNote * 2, 0, 0);
            ((Border)((Grid)this.Content).Children[1]).Background                                    = bgBrush;
            ((Viewbox)((Grid)this.Content).Children[0]).Tag                                          = Info.DesNota.Replace("-", "");

            // Any dash left-aligns the title. The Tag holds the text with every dash removed, e.g.
            // "-Spesa" becomes "Spesa " because the DesNota getter appends a space.
            if (Info.DesNota.Contains("-")){((Viewbox)((Grid)this.Content).Children[0]).HorizontalAlignment = HorizontalAlignment.Left;}

            // An empty or null stored title reads as " ", so it also takes the side margins of
            // DimNote; the appended space is at the end, so otherwise only a stored leading space
            // matches.
            if (Info.DesNota.StartsWith("-") || Info.DesNota.StartsWith(" ") || Info.IdType == 3)
                ((Viewbox)((Grid)this.Content).Children[0]).Margin = new Thickness(Info.DimNote, 0, Info.DimNote, 0);

            ((TextBlock)((Viewbox)((Grid)this.Content).Children[0]).Child).Foreground                = TitoloBrush;
            ((TextBlock)((Viewbox)((Grid)this.Content).Children[0]).Child).FontFamily                = this.Font;
            
           ((NoteStyleView)this.DataContext).LineBrush = LineBrush;
            ((NoteStyleView)this.DataContext).TitleBrush = TitoloBrush;
            ((NoteStyleView)this.DataContext).Font      = this.Font;
            ((NoteStyleView)this.DataContext).DimNota   = Info.DimNote;
            

            // Callers can reuse this brush elsewhere; it is null when IdType matched none of the
            // cases above.
            return bgBrush;
        }

        /// <summary>
        /// Depends on the Grid child order set in XAML: index 1 is the border that carries the
        /// background and the line-coloured edge.
        /// </summary>
        public Border GetBorder()
        {
            return ((Border)((Grid)this.Content).Children[1]);
        }
    }
    
    /// <summary>
    /// Holds the style values bound from XAML; every setter raises PropertyChanged with its own
    /// name, even when the value is unchanged.
    /// </summary>
    public class NoteStyleView : System.ComponentModel.INotifyPropertyChanged
    {
        private Brush           titleBrush  = new SolidColorBrush(Colors.Black); 
        private Brush           lineBrush   = new SolidColorBrush(Colors.Black); 
        private FontFamily      font        = new FontFamily("Arial");
        /// <summary>
        /// Stays 0 until initucNote copies Info.DimNote into it.
        /// </summary>
        private double          dimNota;


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public NoteStyleView()
        {

        }

        public Brush TitleBrush
        {
            get { return titleBrush; }
            set
            {
                titleBrush = value;
                OnPropertyChanged("TitleBrush");
            }
        }
        public Brush LineBrush
        {
            get { return lineBrush; }
            set
            {
                lineBrush = value;
                OnPropertyChanged("LineBrush");
            }
        }
        public FontFamily Font
        {
            get { return font; }
            set
            {
                font = value; OnPropertyChanged("Font");
            }
        }
        public double DimNota
        {
            get { return dimNota; }
            set
            {
                dimNota = value;
                OnPropertyChanged("DimNota");
            }
        }

        /// <summary>
        /// Raises a change for any name the caller gives, e.g. after a brush was changed in place;
        /// WPF treats a null or empty name as all properties changed.
        /// </summary>
        public void Notifica(string nome)
        {
            OnPropertyChanged(nome);
        }
    
        protected void OnPropertyChanged(string name)
        {
            // Copying the handler first means an unsubscribe between the null check and the call
            // cannot leave a null delegate to invoke.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>
    /// Settings for one note: layout type, cell size, theme and title. It is marked Serializable so
    /// instances can pass through .NET serialization.
    /// </summary>
    [Serializable]
    public class NoteInfo
    {
        /// <summary>
        /// A title never set reads back as "Note ".
        /// </summary>
        string desNota = "Note";

        public NoteInfo(){}

        /// <summary>
        /// The parameters share the property names, so this. is needed to assign the properties
        /// rather than the parameters.
        /// </summary>
        public NoteInfo(int IdType, double DimNote, int TemaNota, string DesNota)
	    {
            this.DimNote    = DimNote;
            this.IdType     = IdType;
            this.TemaNota   = TemaNota;
            this.DesNota    = DesNota;
	    }

        /// <summary>
        /// Size of each background tile and the unit for the title and StackPanel margins.
        /// </summary>
        public double         DimNote     { get; set; }
        /// <summary>
        /// Read by initucNote: 0, 3 and 4 give ruled lines, 1 gives squares, 3 adds the extra
        /// border and 4 shows the StackPanel.
        /// </summary>
        public int            IdType      { get; set; }
        /// <summary>
        /// Theme number read by SetTemaNota; only 0 to 9 are mapped.
        /// </summary>
        public int            TemaNota    { get; set; }

        public string         DesNota     
        {
            get 
            {
                // Always adds a trailing space, so copying DesNota into another note's DesNota
                // adds one more space each time.
                return desNota + " "; 
            }

            set
            {
                desNota = value;
            }
        }
    }
}
