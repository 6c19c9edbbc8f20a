/*
 * Holds the data for one promotional banner and turns it into values a WPF view can bind to. It
 * builds a foreground brush from a hex color string, checks whether the current time falls inside
 * the show window, and splits the time left until the end of that window into day, hour, minute
 * and second strings. The owner has to call SetTime to refresh those four strings. Their setters
 * raise PropertyChanged so bound text updates, while the other properties are plain
 * auto-properties that raise no events.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using CommonData;

namespace CalroBex
{
    public class BannerInfo : INotifyPropertyChanged
    {
        public BannerInfo()
        {
        }

        [Category("JalreTix.it")]
        [Description("Indica il Nome del Tema")]
        public string Nome { get; set; }

        [Category("JalreTix.it")]
        [Description("Indica il il percorso completo del nodo da cui deriva il prodotto")]
        public string FullPath { get; set; }

        [Category("JalreTix.it")]
        [Description("Indica il la pagina info del Prodotto")]
        public string LinkDesc { get; set; }
        
        [Category("JalreTix.it")]
        [Description("Indica il la pagina info del Prodotto")]
        public string LinkPromo { get; set; }
        
        [Category("JalreTix.it")]
        [Description("Indica il codice promo associato")]
        public string CodicePromo { get; set; }

        [Category("JalreTix.it")]
        [Description("Indica la larghezza del banner")]
        public int Width { get; set; }

        [Category("JalreTix.it")]
        [Description("Indica l' altezza del banner")]
        public int Height { get; set; }

        [Category("JalreTix.it")]
        [Description("")]
        public string Descrizione { get; set; }

        [Category("JalreTix.it")]
        [Description("")]
        public FileDownloadInfo ImgBanner { get; set; }

        [Category("JalreTix.it")]
        [Description("")]
        public int Priorita { get; set; }

        /// <summary>
        /// Start and end of the show window, read by IsActive; DataShowEnd is also the countdown
        /// target for SetTime.
        /// </summary>
        public DateTime DataShowStart { get; set; }
        public DateTime DataShowEnd { get; set; }

        [Category("JalreTix.it")]
        [Description("")]
        public string TimerDescrizione { get; set; }

        [Category("JalreTix.it")]
        [Description("")]
        public string ForeColor { get; set; }

        /// <summary>
        /// Recomputed on every read, so each read returns a new brush; an empty or null ForeColor
        /// gives a transparent brush instead of a parse attempt.
        /// </summary>
        public Brush ForegroundBanner
        {
            get
            {
                if (string.IsNullOrEmpty(ForeColor))
                {
                    return System.Windows.Media.Brushes.Transparent;
                }
                // Always asks for a solid brush; the gradient branch of BrushFromHex is not
                // reached from here.
                return BrushFromHex(ForeColor, false);
            }
        }


        /// <summary>
        /// Parses a color string such as "#FF336699" with the WPF converters; a string they cannot
        /// parse raises an exception to the caller. With sfuma true it returns a vertical gradient
        /// instead of a solid brush.
        /// </summary>
        private System.Windows.Media.Brush BrushFromHex(string hexColorString, bool sfuma = false)
        {
            if (sfuma == false)
            {
                return (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom(hexColorString);
            }
            else
            {
                var gradientStops = new System.Windows.Media.GradientStopCollection();

                gradientStops.Add(new System.Windows.Media.GradientStop { Color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(hexColorString), Offset = 0.0 });
                // The second stop keeps the first stop's RGB but uses alpha 100 out of 255, so the
                // color fades to partly transparent toward the bottom.
                gradientStops.Add(new System.Windows.Media.GradientStop { Color = System.Windows.Media.Color.FromArgb(100,gradientStops[0].Color.R,gradientStops[0].Color.G,gradientStops[0].Color.B), Offset = 1.0 });
                
                // StartPoint and EndPoint share x = 0.5, so the gradient runs straight down from
                // top (offset 0) to bottom (offset 1).
                return new System.Windows.Media.LinearGradientBrush
                {
                    StartPoint = new System.Windows.Point(0.5, 0),
                    EndPoint = new System.Windows.Point(0.5, 1),
                    GradientStops = gradientStops
                };
            }
        }

        /// <summary>
        /// Reads the clock on each call and splits the remaining time into components. For example,
        /// 1 day 3 h 5 min 9 s left gives "01", "03", "05", "09". Days above 99 are not cut, so 123
        /// stays "123".
        /// </summary>
        public void SetTime()
        {
            TimeSpan ts = DataShowEnd.Subtract(DateTime.Now);
            // A component below zero becomes the unpadded "0". Thirty seconds after the end, for
            // example, gives "00", "00", "00", "0", because TimeSpan puts the sign on each nonzero
            // component.
            Giorni = ts.Days >= 0 ? ts.Days.ToString().PadLeft(2,'0') : "0";
            Ore = ts.Hours >= 0 ? ts.Hours.ToString().PadLeft(2, '0') : "0";
            Minuti = ts.Minutes >= 0 ? ts.Minutes.ToString().PadLeft(2, '0') : "0";
            Secondi = ts.Seconds >= 0 ? ts.Seconds.ToString().PadLeft(2, '0') : "0";
        }

        /// <summary>
        /// Starts empty, so bound countdown text is blank until the first SetTime call.
        /// </summary>
        private string giorni = "";
        public string Giorni
        {
            get
            {
                return giorni;
            }
            set
            {
                giorni = value;
                NotifyPropertyChanged("Giorni");
            }
        }

        private string ore = "";
        public string Ore
        {
            get
            {
                return ore;
            }
            set
            {
                ore = value;
                NotifyPropertyChanged("Ore");
            }
        }

        private string minuti = "";
        public string Minuti
        {
            get
            {
                return minuti;
            }
            set
            {
                minuti = value;
                NotifyPropertyChanged("Minuti");
            }
        }

        private string secondi = "";
        public string Secondi
        {
            get
            {
                return secondi;
            }
            set
            {
                secondi = value;
                NotifyPropertyChanged("Secondi");
            }
        }

        /// <summary>
        /// Plain flag with no change notification; nothing in this class reads it.
        /// </summary>
        public bool IsClickOn { get; set; }

        /// <summary>
        /// Both ends are inclusive: true when DataShowStart &lt;= now &lt;= DataShowEnd. Each
        /// comparison reads DateTime.Now separately.
        /// </summary>
        public bool IsActive()
        {
            if (DateTime.Now.CompareTo(DataShowStart) >= 0)
            {
                return DataShowEnd.CompareTo(DateTime.Now) >= 0;
            }
            return false;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; with no subscribers the call
        /// does nothing.
        /// </summary>
        protected virtual void NotifyPropertyChanged(string strInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }
    }
}
