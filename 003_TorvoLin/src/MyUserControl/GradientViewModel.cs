/*
 * Builds a fixed catalog of black-to-transparent WPF gradient brushes and lets a view show a
 * subset of them by gradient type. The constructor fills the private standarBrush list once.
 * Setting CurrentGradientType clears CurrentStandarBrush and refills it with the catalog entries
 * whose Angle or Tipo match the chosen type, stamping each one with the current PathFoto.
 * Gradiente wraps one brush with a title and preview image and raises change notifications, while
 * GradientMask and GradientMasks hold a separate list of titled brushes that can be saved to and
 * loaded from an XML file.
 */
using System.Windows.Media;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System;
using System.Xml.Serialization;
using System.Windows;
using System.IO;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// View model behind the gradient picker: it owns the full brush catalog and the filtered
    /// collection the view binds to.
    /// </summary>
    public class GradientViewModel : INotifyPropertyChanged
    {
        #region PropertyChanged + PathFoto
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given property name; nothing happens when no handler is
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
        /// Raises no change notification and is read only inside the CurrentGradientType setter, so
        /// it must be assigned before the type is set for the image to reach the filtered entries.
        /// </summary>
        public ImageSource PathFoto { get; set; } = null;
        #endregion
        /// <summary>
        /// Starts at None, so CurrentStandarBrush stays empty until a type is assigned.
        /// </summary>
        private GradientType currentGradientType = GradientType.None;
        public GradientType CurrentGradientType
        {
            get { return currentGradientType; }
            set
            {
                currentGradientType = value;
                NotifyPropertyChanged("CurrentGradientType");
                // Clearing first means each assignment replaces the previous selection; assigning
                // the same type again rebuilds the same list.
                CurrentStandarBrush.Clear();
                switch (currentGradientType)
                {
                    case GradientType.Angle:
                        // Diagonal brushes: start (0,0) to end (1,1) gives deltas (-1,-1), so
                        // Atan2 yields -135; the reversed (1,1) to (0,0) gives 45.
                        foreach (var _element in standarBrush.Where(x => x.Angle == -135 || x.Angle == 45))
                        {
                            // The entries are the catalog's own objects, so PathShow stays set on
                            // them after the selection changes.
                            _element.PathShow = PathFoto;
                            CurrentStandarBrush.Add(_element);
                        }
                        break;
                    case GradientType.Horizontal:
                        // Horizontal brushes: start (0,0.5) to end (1,0.5) gives deltax -1 and
                        // deltaY 0, so Atan2 yields 180; the reversed direction gives 0.
                        foreach (var _element in standarBrush.Where(x => x.Angle == 0 || x.Angle == 180))
                        {
                            _element.PathShow = PathFoto;
                            CurrentStandarBrush.Add(_element);
                        }
                        break;
                    case GradientType.Vertical:
                        // Vertical brushes: start (0.5,0) to end (0.5,1) gives deltaY -1, so Atan2
                        // yields -90; the reversed direction gives 90.
                        foreach (var _element in standarBrush.Where(x => x.Angle == -90 || x.Angle == 90))
                        {
                            _element.PathShow = PathFoto;
                            CurrentStandarBrush.Add(_element);
                        }
                        break;
                    case GradientType.Radial:
                        // Radial entries are picked by Tipo, because Angle returns -1 for every
                        // non-linear brush and so matches none of the linear filters above.
                        foreach (var _element in standarBrush.Where(x => x.Tipo == 1))
                        {
                            _element.PathShow = PathFoto;
                            CurrentStandarBrush.Add(_element);
                        }
                        break;
                    // None and any other value leave the collection empty.
                    case GradientType.None:
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Full catalog, built once in the constructor: 8 opacities times (3 + 3 + 12 + 3) entries,
        /// which gives 168, of which 72 are radial.
        /// </summary>
        private ObservableCollection<Gradiente> standarBrush = new ObservableCollection<Gradiente>();
        private ObservableCollection<Gradiente> currentStandarBrush = new ObservableCollection<Gradiente>();
        /// <summary>
        /// Read-only and never replaced, so a binding to it stays attached; the view follows
        /// content changes through the ObservableCollection notifications.
        /// </summary>
        public ObservableCollection<Gradiente> CurrentStandarBrush
        {
            get { return currentStandarBrush; }
        }


        /// <summary>
        /// Nothing in this class adds to this list; it is only exposed through GradientMasksList.
        /// </summary>
        GradientMasks gradientMasks=new GradientMasks();
        public GradientMasks GradientMasksList { get { return gradientMasks; } }

        /// <summary>
        /// Runs four passes over the same opacity percentages: soft fades from one side, soft fades
        /// from the opposite side, sharp edges from one side plus nine radial variants, and sharp
        /// edges from the opposite side.
        /// </summary>
        public GradientViewModel()
        {
            //Linear dalla direzione 0 grado verso sinistra a 180 gradi morbido da 15-90%

            int[] OpacitaScuri = new int[] { 15,25,30,40,50,60,75,90 };
            
            // Each pass makes a horizontal, a vertical and a diagonal linear brush in relative
            // coordinates (0 to 1 across the painted area).
            foreach (var _perc in OpacitaScuri)
            {
                LinearGradientBrush pGradientBrush = new LinearGradientBrush();
                pGradientBrush.StartPoint = new System.Windows.Point(0, 0.5);
                pGradientBrush.EndPoint = new System.Windows.Point(1, 0.5);
                LinearGradientBrush pGradientBrush2 = new LinearGradientBrush();
                pGradientBrush2.StartPoint = new System.Windows.Point(0.5, 0);
                pGradientBrush2.EndPoint = new System.Windows.Point(0.5, 1);
                LinearGradientBrush pGradientBrush3 = new LinearGradientBrush();
                pGradientBrush3.StartPoint = new System.Windows.Point(0, 0);
                pGradientBrush3.EndPoint = new System.Windows.Point(1, 1);

                // Soft fade: opaque black at offset 0 blending to transparent at _perc/100; with
                // the default Pad spread, the area beyond that offset stays transparent. For
                // example 40 gives a fade over the first 40% of the length.
                GradientStopCollection _sColl = new GradientStopCollection();
                _sColl.Add(new GradientStop() { Color = System.Windows.Media.Colors.Black, Offset = 0 });
                _sColl.Add(new GradientStop() { Color = Colors.Transparent, Offset = (_perc*1.0) / 100 });

                // All three brushes are given the same stop collection object.
                pGradientBrush.GradientStops = _sColl;
                pGradientBrush2.GradientStops = _sColl;
                pGradientBrush3.GradientStops = _sColl;

                // The title shows _perc/100 with the "p0" percent format (no decimals,
                // culture-dependent), so 15 becomes "15 %" or "15%".
                standarBrush.Add(new Gradiente() { Tipo = 0, Brush = pGradientBrush, Titolo = "Standard " + (_perc*1.0/100).ToString("p0") + " da sinistra morbido " });
                standarBrush.Add(new Gradiente() { Tipo = 0, Brush = pGradientBrush2, Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " dall' alto morbido " });
                standarBrush.Add(new Gradiente() { Tipo = 0, Brush = pGradientBrush3, Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " dall' alto morbido " });

            }

            //Linear dalla direzione 180 grado verso destra a 0 gradi morbido da 15-90%

            foreach (var _perc in OpacitaScuri)
            {
                // Same stops as the first pass, but start and end are swapped, so the fade runs
                // from the right, the bottom and the bottom-right; these brushes give Angle 0, 90
                // and 45.
                LinearGradientBrush pGradientBrush = new LinearGradientBrush();
                pGradientBrush.StartPoint = new System.Windows.Point(1, 0.5);
                pGradientBrush.EndPoint = new System.Windows.Point(0, 0.5);
                LinearGradientBrush pGradientBrush2 = new LinearGradientBrush();
                pGradientBrush2.StartPoint = new System.Windows.Point(0.5, 1);
                pGradientBrush2.EndPoint = new System.Windows.Point(0.5, 0);
                LinearGradientBrush pGradientBrush3 = new LinearGradientBrush();
                pGradientBrush3.StartPoint = new System.Windows.Point(1, 1);
                pGradientBrush3.EndPoint = new System.Windows.Point(0, 0);

                GradientStopCollection _sColl = new GradientStopCollection();
                _sColl.Add(new GradientStop() { Color = System.Windows.Media.Colors.Black, Offset = 0 });
                _sColl.Add(new GradientStop() { Color = Colors.Transparent, Offset = (_perc * 1.0) / 100 });

                pGradientBrush.GradientStops = _sColl;
                pGradientBrush2.GradientStops = _sColl;
                pGradientBrush3.GradientStops = _sColl;

                standarBrush.Add(new Gradiente() { Tipo = 0, Brush = pGradientBrush, Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " da destra morbido " });
                standarBrush.Add(new Gradiente() { Tipo = 0, Brush = pGradientBrush2, Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " dal basso morbido " });
                standarBrush.Add(new Gradiente() { Tipo = 0, Brush = pGradientBrush3, Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " dal basso morbido " });
            }


            //Linear dalla direzione 0 grado verso sinistra a 180 gradi netto 15-90%

            foreach (var _perc in OpacitaScuri)
            {
                LinearGradientBrush pGradientBrush = new LinearGradientBrush();
                pGradientBrush.StartPoint = new System.Windows.Point(0, 0.5);
                pGradientBrush.EndPoint = new System.Windows.Point(1, 0.5);
                LinearGradientBrush pGradientBrush2 = new LinearGradientBrush();
                pGradientBrush2.StartPoint = new System.Windows.Point(0.5, 0);
                pGradientBrush2.EndPoint = new System.Windows.Point(0.5, 1);
                LinearGradientBrush pGradientBrush3 = new LinearGradientBrush();
                pGradientBrush3.StartPoint = new System.Windows.Point(0, 0);
                pGradientBrush3.EndPoint = new System.Windows.Point(1, 1);

                // Sharp fade: solid black from 0 to 1 - _perc/100, then a blend to transparent by
                // offset 1. For example 15 keeps black up to 0.85 and fades over the last 15%.
                GradientStopCollection _sColl = new GradientStopCollection();
                _sColl.Add(new GradientStop() { Color = System.Windows.Media.Colors.Black, Offset = 0 });
                _sColl.Add(new GradientStop() { Color = System.Windows.Media.Colors.Black , Offset = 1-(_perc * 1.0) / 100 });
                _sColl.Add(new GradientStop() { Color = Colors.Transparent, Offset = 1 });

                pGradientBrush.GradientStops = _sColl;
                pGradientBrush2.GradientStops = _sColl;
                pGradientBrush3.GradientStops = _sColl;

                standarBrush.Add(new Gradiente() { Tipo = 0, Brush = pGradientBrush, Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " da sinistra netto " });
                standarBrush.Add(new Gradiente() { Tipo = 0, Brush = pGradientBrush2, Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " dall' alto netto " });
                standarBrush.Add(new Gradiente() { Tipo = 0, Brush = pGradientBrush3, Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " dall' alto netto " });


                // The nine radial brushes reuse the sharp stop collection and differ only in
                // GradientOrigin, which takes every combination of 0, 0.5 and 1 on each axis; Tipo
                // 1 is what the Radial filter selects.
                standarBrush.Add(new Gradiente() { Tipo = 1, 
                        Brush = new RadialGradientBrush(_sColl) { GradientOrigin = new Point(0, 0) },
                        Titolo = "Standard " + (_perc*1.0 / 100).ToString("p0") + " origine 0;0 " });
                standarBrush.Add(new Gradiente()
                {
                    Tipo = 1,
                    Brush = new RadialGradientBrush(_sColl) { GradientOrigin = new Point(0, 0.5) },
                    Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " origine 0;.5 "
                });
                standarBrush.Add(new Gradiente()
                {
                    Tipo = 1,
                    Brush = new RadialGradientBrush(_sColl) { GradientOrigin = new Point(0, 1) },
                    Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " origine 0;1 "
                });
                standarBrush.Add(new Gradiente()
                {
                    Tipo = 1,
                    Brush = new RadialGradientBrush(_sColl) { GradientOrigin = new Point(0.5, 0) },
                    Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " origine .5;0 "
                });
                standarBrush.Add(new Gradiente()
                {
                    Tipo = 1,
                    Brush = new RadialGradientBrush(_sColl) { GradientOrigin = new Point(0.5, 0.5) },
                    Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " origine .5;.5 "
                });
                standarBrush.Add(new Gradiente()
                {
                    Tipo = 1,
                    Brush = new RadialGradientBrush(_sColl) { GradientOrigin = new Point(0.5, 1) },
                    Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " origine .5;1 "
                });
                standarBrush.Add(new Gradiente()
                {
                    Tipo = 1,
                    Brush = new RadialGradientBrush(_sColl) { GradientOrigin = new Point(1, 0) },
                    Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " origine 1;0 "
                });
                standarBrush.Add(new Gradiente()
                {
                    Tipo = 1,
                    Brush = new RadialGradientBrush(_sColl) { GradientOrigin = new Point(1, 0.5) },
                    Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " origine 1;.5 "
                });
                standarBrush.Add(new Gradiente()
                {
                    Tipo = 1,
                    Brush = new RadialGradientBrush(_sColl) { GradientOrigin = new Point(1, 1) },
                    Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " origine 1;1 "
                });
            }


            //Linear dalla direzione 180 grado verso destra a 0 gradi netto 15-90%

            foreach (var _perc in OpacitaScuri)
            {
                // Mirror of the third pass with start and end swapped and no radial variants.
                LinearGradientBrush pGradientBrush = new LinearGradientBrush();
                pGradientBrush.StartPoint = new System.Windows.Point(1, 0.5);
                pGradientBrush.EndPoint = new System.Windows.Point(0, 0.5);
                LinearGradientBrush pGradientBrush2 = new LinearGradientBrush();
                pGradientBrush2.StartPoint = new System.Windows.Point(0.5, 1);
                pGradientBrush2.EndPoint = new System.Windows.Point(0.5, 0);
                LinearGradientBrush pGradientBrush3 = new LinearGradientBrush();
                pGradientBrush3.StartPoint = new System.Windows.Point(1, 1);
                pGradientBrush3.EndPoint = new System.Windows.Point(0, 0);

                GradientStopCollection _sColl = new GradientStopCollection();
                _sColl.Add(new GradientStop() { Color = System.Windows.Media.Colors.Black, Offset = 0 });
                _sColl.Add(new GradientStop() { Color = System.Windows.Media.Colors.Black, Offset = 1 - (_perc * 1.0) / 100 });
                _sColl.Add(new GradientStop() { Color = Colors.Transparent, Offset = 1 });

                pGradientBrush.GradientStops = _sColl;
                pGradientBrush2.GradientStops = _sColl;
                pGradientBrush3.GradientStops = _sColl;

                standarBrush.Add(new Gradiente() { Tipo = 0, Brush = pGradientBrush, Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " da destra netto " });
                standarBrush.Add(new Gradiente() { Tipo = 0, Brush = pGradientBrush2, Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " dal basso netto " });
                standarBrush.Add(new Gradiente() { Tipo = 0, Brush = pGradientBrush3, Titolo = "Standard " + (_perc * 1.0 / 100).ToString("p0") + " dal basso netto " });
            }

        }
    }


    /// <summary>
    /// One selectable gradient: its brush, a display title, a preview image and a type code, each
    /// raising PropertyChanged when set.
    /// </summary>
    public class Gradiente : INotifyPropertyChanged
    {
        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(String strInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }

        #endregion
 
        
        /// <summary>
        /// Type code read by the view model: 0 for the linear catalog entries, 1 for the radial
        /// ones.
        /// </summary>
        private int tipo = 0;
        public int Tipo {
            set { tipo = value; NotifyPropertyChanged("Tipo"); }
            get { return tipo; }
        }

        private string titolo = "";
        public string Titolo
        {
            set { titolo = value; NotifyPropertyChanged("Titolo"); }
            get { return titolo; }
        }

        /// <summary>
        /// Image shown under the gradient; the view model copies PathFoto into it when the entry is
        /// selected.
        /// </summary>
        private ImageSource pathShow = null;
        public ImageSource PathShow
        {
            set { pathShow = value; NotifyPropertyChanged("PathShow"); }
            get { return pathShow; }
        }

        private Brush brush;
        public Brush Brush
        {
            set { brush = value; NotifyPropertyChanged("Brush"); }
            get { return brush; }
        }

        /// <summary>
        /// Direction of a linear brush in whole degrees, computed from StartPoint minus EndPoint,
        /// so the direction is measured from the end point back toward the start.
        /// </summary>
        public double Angle
        {
            get
            {
                // Any other brush type, or a null Brush, falls through to the -1 below.
                if (Brush is LinearGradientBrush)
                {
                    float deltax = (float)(((LinearGradientBrush)Brush).StartPoint.X - ((LinearGradientBrush)Brush).EndPoint.X);
                    float deltaFactorY = (float)(((LinearGradientBrush)Brush).StartPoint.Y - ((LinearGradientBrush)Brush).EndPoint.Y);
                    // Rounding to whole degrees lets the filters compare the result with exact
                    // integers such as 45 or -135 despite the float conversions; the result lies
                    // between -180 and 180.
                    return Math.Round(Math.Atan2(deltaFactorY, deltax) * (180f / (float)Math.PI));
                }
                // -1 is not among the angles the linear brushes produce, so it never matches a
                // linear filter.
                return -1;
            }

        }
    }

    /// <summary>
    /// Titled brush for XML storage; the XmlInclude attributes list the concrete brush and
    /// transform types the serializer has to know about to handle the Brush property.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(GradientMask))]
    [XmlInclude(typeof(Brush))]
    [XmlInclude(typeof(RadialGradientBrush))]
    [XmlInclude(typeof(SolidColorBrush))]
    [XmlInclude(typeof(LinearGradientBrush))]
    [XmlInclude(typeof(MatrixTransform))]
    [XmlRoot("Gradient")]
    public class GradientMask
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// reading.
        /// </summary>
        public GradientMask()
        {
        }

        public GradientMask(string Titolo, Brush Brush)
        {
            this.Titolo = Titolo;
            this.Brush = Brush;
        }

        public string Titolo { get; set; }

        public Brush Brush { get; set; }
    }

    /// <summary>
    /// List of masks that serializes as a whole under the root element "GradientMasks".
    /// </summary>
    [Serializable]
    [XmlRoot("GradientMasks")]
    [XmlInclude(typeof(GradientMask))]
    [XmlInclude(typeof(Brush))]
    public class GradientMasks : System.Collections.Generic.List<GradientMask>
    {
        #region Serializzazione
        /// <summary>
        /// Writes the whole list as XML to filePath, creating the file or overwriting an existing
        /// one; exceptions from file access or serialization reach the caller.
        /// </summary>
        public void Serialize(string filePath)
        {
            XmlSerializer s = new XmlSerializer(typeof(GradientMasks));
            using (StreamWriter writer = new StreamWriter(filePath))
            {
                s.Serialize(writer, this);
                writer.Close();
                writer.Dispose();
            }
        }

        /// <summary>
        /// Reads a list previously written by Serialize from filePath; nothing is caught, so a
        /// missing file or malformed XML throws to the caller.
        /// </summary>
        public static GradientMasks Deserialize(string filePath)
        {
            GradientMasks value = null;
            XmlSerializer s = new XmlSerializer(typeof(GradientMasks));

            using (StreamReader reader = new StreamReader(filePath))
            {
                value = (GradientMasks)s.Deserialize(reader);
                reader.Close();
                reader.Dispose();
            }
            return value;
        } 
        #endregion
    }

}
