/*
 * Shows one planner week as a month-and-year title plus seven day rows, bound to a nested WeekView
 * view model. The host sets Year, Week and TemaAgenda, then calls InitWeekElement. That call
 * builds the WeekView, copies the theme brushes and font into it, and lets it compute the week's
 * Monday, the month title, the holidays and seven DayOfWeekView items. Every setter on WeekView
 * and DayOfWeekView raises PropertyChanged so the XAML bindings refresh. AllineaTesto reaches into
 * the visual tree by fixed child positions to pad the title text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using CommonData;
using System.Windows.Media.TextFormatting;

namespace GarbeRel
{
    /// <summary>
    /// Logica di interazione per l'elemento settimanale
    /// </summary>
    public partial class ucWeekElement : UserControl
    {
        /// <summary>
        /// Theme selector read by SetTemaAgenda; it matches 0 to 9 and 15, and any other value
        /// leaves the brushes null and the font Arial.
        /// </summary>
        public int TemaAgenda { get; set; }

        int year = DateTime.Now.Year;
        /// <summary>
        /// The default week number uses the current culture's calendar with the first-four-day rule
        /// and Monday as first day, the same rule the current culture applies in
        /// FirstDateOfWeekISO8601.
        /// </summary>
        int week = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(DateTime.Now, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);


        /// <summary>
        /// Changing Year or Week only stores the value; the view shows it after the next
        /// InitWeekElement, which builds a new WeekView from both.
        /// </summary>
        public int Year
        {
            get
            {

                return year;
            }
            set
            {
                year = value;
            }
        }


        
        
        public int Week
        {
            get { return week; }
            set
            {
                week = value;
            }
        }


       
        public ucWeekElement()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Pads the title to at least 20 characters so a short month name takes the same text width
        /// inside its Viewbox as a longer one; PadRight never truncates longer text.
        /// </summary>
        public void AllineaTesto()
        {
            // Walks Content as Grid, its first child Grid, that Grid's first child Border, the
            // Border's Viewbox and finally the TextBlock; any change to that XAML order makes
            // these casts throw.
            TextBlock tmp = (TextBlock)((Viewbox)(((Border)((Grid)((Grid)Content).Children[0]).Children[0]).Child)).Child;

            tmp.Text = tmp.Text.Trim().PadRight(20, ' ');
        }


        

        /// <summary>
        /// The order matters: SetTemaAgenda casts DataContext, so the WeekView must exist first,
        /// and InitWeek copies LineBrush and Font into each day as it creates it, so the theme must
        /// be applied before InitWeek.
        /// </summary>
        public void InitWeekElement()
        {
            DataContext = new WeekView(Year,Week,Width,Height);
            SetTemaAgenda();
            ((WeekView)DataContext).InitWeek();
        }

        /// <summary>
        /// Asked by XamlWriter.Save (the page save) before it writes DataContext: the WeekView is a
        /// nested type that XamlWriter refuses. The bound values are written as the elements' own
        /// values, so a reloaded planner shows the same without its view.
        /// </summary>
        public bool ShouldSerializeDataContext(System.Windows.Markup.XamlWriterMode mode)
        {
            return false;
        }

        /// <summary>
        /// Requires DataContext to be a WeekView already, so it is meant to run from
        /// InitWeekElement. Only the four brushes and the font are written to the view, and each
        /// write raises PropertyChanged.
        /// </summary>
        public void SetTemaAgenda()
        {

            Brush lineBrush = null;
            Brush fontBrush = null;
            Brush barBrush = null;
            FontFamily font = new FontFamily("Arial");

            var rect = new Thickness(0,0,0,1);

            switch (TemaAgenda)
            {
                case 0: //BORDO GRIGIO
                    lineBrush = new SolidColorBrush(Colors.Black);
                    fontBrush = new SolidColorBrush(Colors.Black);
                    barBrush = new SolidColorBrush(Colors.Transparent);
                    rect = new Thickness(0);
                    font = new FontFamily("Arial");
                    break;
                case 1: //INVISIBILE
                    lineBrush = new SolidColorBrush(Colors.Transparent);
                    fontBrush = new SolidColorBrush(Colors.White);
                    barBrush = new SolidColorBrush(Colors.Silver);
                    // FirstOrDefault returns null when no embedded font name contains the
                    // fragment, and that null font is passed on to the view unchanged.
                    font = Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("book")).FirstOrDefault();
                    break;
                case 2: //SFONDO GRIGIO
                    lineBrush = new SolidColorBrush(Colors.DimGray);
                    fontBrush = new SolidColorBrush(Colors.White);
                    barBrush = new SolidColorBrush(Colors.Teal);
                    font = Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("avant")).FirstOrDefault();
                    break;
                case 3: //VISIONE AZZURRO
                    lineBrush = new SolidColorBrush(Colors.SteelBlue);
                    fontBrush = new SolidColorBrush(Colors.White );
                    // Each two-character hex pair, read at offsets 1, 3 and 5 in base 16, becomes
                    // the red, green and blue byte of an opaque colour.
                    barBrush = new SolidColorBrush(Color.FromRgb(Convert.ToByte("#6699cc ".Substring(1, 2), 16),
             Convert.ToByte("#6699cc ".Substring(3, 2), 16),
             Convert.ToByte("#6699cc ".Substring(5, 2), 16)));
                    font = Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("benguia")).FirstOrDefault();
                    break;
                case 4: //VISIONE ROSA
                    lineBrush = new SolidColorBrush(Colors.Pink);
                    fontBrush = new SolidColorBrush(Colors.Brown);
                    barBrush = new SolidColorBrush(Colors.Pink);
                    font = Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("benguia")).FirstOrDefault();
                    break;
                case 5: //TRASPARENTE
                    lineBrush = new SolidColorBrush(Colors.Transparent);
                    fontBrush = new SolidColorBrush(Colors.Black);
                    barBrush = new SolidColorBrush(Colors.Transparent);
                    rect = new Thickness(0);
                    font = Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("swis")).FirstOrDefault();
                    break;
                // Unlike the other cases, this one leaves barBrush null, so the title bar gets no
                // brush.
                case 15: //TRASPARENTE
                    lineBrush = new SolidColorBrush(Colors.Transparent);
                    fontBrush = new SolidColorBrush(Colors.Black);
                    font = new FontFamily("Times New Roman");
                    rect = new Thickness(0);

                    break;
                case 6://ARCOBALENO ORIZZONTALE
                    lineBrush = new SolidColorBrush(Colors.Black);
                    fontBrush = new SolidColorBrush(Colors.White);
                    barBrush = new SolidColorBrush(Colors.Black);
                    break;
                case 7://GRADIENTE AZZURRO
                    lineBrush = new SolidColorBrush(Colors.Black);
                    fontBrush = new SolidColorBrush(Colors.Black);
                    // An angle of 90 degrees runs the gradient downward, white at the top of the
                    // bar and royal blue at the bottom.
                    barBrush = new LinearGradientBrush(Colors.White, Colors.RoyalBlue, 90);
                    font = new FontFamily("Comic Sans MS");
                            
                    break;
                case 8: //VERDE
                    lineBrush = new SolidColorBrush(Colors.Black);
                    fontBrush = new SolidColorBrush(Colors.Black);
                    barBrush = new SolidColorBrush(Colors.Transparent);
                    rect = new Thickness(0);
                    break;
                case 9: //ARANCIO
                    lineBrush = new SolidColorBrush(Colors.Black);
                    fontBrush = new SolidColorBrush(Colors.Black);
                    barBrush = new SolidColorBrush(Colors.Transparent);
                    rect = new Thickness(0);
                    break;



            }

            ((WeekView)DataContext).BarTitoloBrush = barBrush;
            ((WeekView)DataContext).LineBrush = lineBrush;
            ((WeekView)DataContext).Font = font;
            ((WeekView)DataContext).FontBrush = fontBrush;

        }



        /// <summary>
        /// View model for one week. InitWeek fills the month title, the holiday table and Day1 to
        /// Day7 from Year and Week, while the theme properties are set from outside before that
        /// call.
        /// </summary>
        public class WeekView : INotifyPropertyChanged
        {
            #region NOTIFY PROPERTY CHANGED

            public event PropertyChangedEventHandler PropertyChanged;

            #endregion

            #region MEMBRI E PROPRIETà
            int year;
            int week;
            /// <summary>
            /// Filled only by InitWeek through the out parameter of FirstDateOfWeekISO8601; it is
            /// the month of the date weekOfYear*7 days after 1 January, and it drives both the
            /// title and each day's InMonth flag.
            /// </summary>
            int month;
            string nomeMeseAnno = "";
            double maxWidthDay = 100;
            double maxHeightDay = 30;
            Brush barbrush = new SolidColorBrush(Colors.Black);
            Brush linebrush = new SolidColorBrush(Colors.Black);
            FontFamily font = new FontFamily("Arial");
            Brush fontBrush = new SolidColorBrush(Colors.Black);


            /// <summary>
            /// Day1 to Day7 hold Monday through Sunday, in order, of the computed week.
            /// </summary>
            DayOfWeekView day1;
            DayOfWeekView day2;
            DayOfWeekView day3;
            DayOfWeekView day4;
            DayOfWeekView day5;
            DayOfWeekView day6;
            DayOfWeekView day7;

            public int Year
            {
                get
                {

                    return year;
                }
                set
                {
                    year = value;
                    OnPropertyChanged("Year");
                }
            }

            public int Week
            {
                get
                {
                    return week;
                }
                set
                {
                    week = value;
                    OnPropertyChanged("Week");
                }
            }

            /// <summary>
            /// The getter trims the stored text and pads it to at least 20 characters on every
            /// read, so bindings see the padded form while the field keeps the raw text.
            /// </summary>
            public string NomeMeseAnno
            {
                get
                {
                    return nomeMeseAnno.Trim().PadRight(20, ' ');
                }
                set
                {
                    nomeMeseAnno = value;
                    OnPropertyChanged("NomeMeseAnno");
                }
            }

            public double MaxWidthDay
            {
                get
                {
                    return maxWidthDay;
                }
                set
                {
                    maxWidthDay = value;
                    OnPropertyChanged("MaxWidthDay");
                }
            }

            public double MaxHeightDay
            {
                get
                {
                    return maxHeightDay;
                }
                set
                {
                    maxHeightDay = value;
                    OnPropertyChanged("MaxHeightDay");
                }
            }

            public Brush BarTitoloBrush
            {
                get { return barbrush; }
                set
                {
                    barbrush = value;
                    OnPropertyChanged("BarTitoloBrush");
                }
            }

            public Brush LineBrush
            {
                get { return linebrush; }
                set
                {
                    linebrush = value;
                    OnPropertyChanged("LineBrush");
                }
            }

            public FontFamily Font
            {
                get { return font; }
                set
                {
                    font = value;
                    OnPropertyChanged("Font");
                }
            }

            public Brush FontBrush
            {
                get { return fontBrush; }
                set
                {
                    fontBrush = value;
                    OnPropertyChanged("FontBrush");
                }
            }

            public DayOfWeekView Day1
            {
                get
                {
                    return day1;
                }
                set
                {
                    day1 = value;
                    OnPropertyChanged("Day1");
                }
            }

            public DayOfWeekView Day2
            {
                get
                {
                    return day2;
                }
                set
                {
                    day2 = value;
                    OnPropertyChanged("Day2");
                }
            }

            public DayOfWeekView Day3
            {
                get
                {
                    return day3;
                }
                set
                {
                    day3 = value;
                    OnPropertyChanged("Day3");
                }
            }

            public DayOfWeekView Day4
            {
                get
                {
                    return day4;
                }
                set
                {
                    day4 = value;
                    OnPropertyChanged("Day4");
                }
            }

            public DayOfWeekView Day5
            {
                get
                {
                    return day5;
                }
                set
                {
                    day5 = value;
                    OnPropertyChanged("Day5");
                }
            }

            public DayOfWeekView Day6
            {
                get
                {
                    return day6;
                }
                set
                {
                    day6 = value;
                    OnPropertyChanged("Day6");
                }
            }

            public DayOfWeekView Day7
            {
                get
                {
                    return day7;
                }
                set
                {
                    day7 = value;
                    OnPropertyChanged("Day7");
                }
            }
			#endregion
            
            #region METODI
            /// <summary>
            /// Only Year and Week are stored; w and h play no part here, and the days stay null
            /// until InitWeek runs.
            /// </summary>
            public WeekView(int Year, int Week,double w,double h)
            {
                


                this.Year = Year;
                this.Week = Week;


            }
            #endregion


            /// <summary>
            /// Counts whole weeks from 1 January, then steps back to the Monday of that calendar
            /// week. Example: year 2023, week 1 gives weekOfYear 0, which lands on Sunday 1 January
            /// 2023; dayName 1-0=1 becomes -6, giving Monday 26 December 2022, with Month 1. For
            /// 2025, week 1 lands on Wednesday 1 January; 1-3=-2 gives Monday 30 December 2024.
            /// </summary>
            public static DateTime FirstDateOfWeekISO8601(int year, int weekOfYear, out int Month)
            {
                // Week numbers are 1-based on input, so week 1 adds zero days to 1 January.
                weekOfYear -= 1;
                var jan1 = new DateTime(year, 1, 1);


                int languageWeekStart = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(jan1, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

                var firstThursday = jan1.AddDays(weekOfYear * 7);


                // Month is taken from the reference date before the shift to Monday, so the title
                // month can differ from the Monday's month, as in the 2025 example above.
                Month = firstThursday.Month;

                // For Monday to Saturday (1 to 6), 1 minus the day number is 0 to -5 days, which
                // is that week's Monday. Sunday is 0, which would give +1 and the following
                // Monday, so 7 is subtracted to reach the Monday before.
                int dayName = 1 - (int)firstThursday.DayOfWeek;
                if (firstThursday.DayOfWeek == (int)DayOfWeek.Sunday)
                    dayName = dayName - 7;
                var lunedi = firstThursday.AddDays(dayName);
                return lunedi;
            }


            /// <summary>
            /// Holiday names keyed by date, filled in InitWeek; isHoliday and dayName read it, so
            /// both must run only after InitWeek has set it.
            /// </summary>
            Dictionary<DateTime, string> Festivi;

            /// <summary>
            /// Every Sunday counts as a holiday even when it has no entry in the table.
            /// </summary>
            bool isHoliday(DateTime dt)
            {
                return dt.DayOfWeek == DayOfWeek.Sunday || Festivi.ContainsKey(dt);
            }

            /// <summary>
            /// Builds a label from a leading space, the two-digit day, the culture's weekday name
            /// with only its first letter upper case, and any holiday name in the same casing. For
            /// example, the 5th on a Monday with a holiday named "xyz" gives " 05 Monday Xyz".
            /// </summary>
            string dayName(DateTime dt)
            {

                string ff = Festivi.ContainsKey(dt) ? Festivi[dt] : "";
                // The empty check guards the Substring calls, so dates without an entry add
                // nothing.
                if (ff != "")
                    ff = " " + ff.Substring(0, 1).ToUpper() + ff.Substring(1).ToLower();
                return " " + dt.ToString("dd") + " " + dt.ToString("dddd").Substring(0, 1).ToUpper() + dt.ToString("dddd").Substring(1).ToLower() + ff;


            }

            /// <summary>
            /// Computes the Monday, builds the capitalised title from the month name and Year,
            /// loads holidays for that range, then creates the seven days one day apart. Each day's
            /// InMonth compares the day's month with the reference month, so days outside it can be
            /// styled differently.
            /// </summary>
            public void InitWeek()
            {
                DateTime dt=  FirstDateOfWeekISO8601(Year, Week, out month);

                string NomeMese=System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month).ToString();

                NomeMeseAnno = " "+NomeMese.Substring(0, 1).ToUpper() + NomeMese.Substring(1).ToLower() + " " + Year.ToString();

               

                // The range passed runs from the Monday to the following Monday, which covers all
                // seven days shown.
                Festivi = ucDatario.Festivi(dt, dt.AddDays(7));

                Brush bkBrush = new SolidColorBrush(Colors.Black);
                DateTime tmp = dt;
                // Each day takes the week's current LineBrush and Font at creation time, so later
                // theme changes on WeekView do not reach existing days. Holidays and Sundays get a
                // brown BrushDay and other days black.
                Day1 = new DayOfWeekView(dayName(tmp), (tmp.Month == month)) { LineBrush = LineBrush, Font = this.Font, BrushDay = isHoliday(tmp) ? new SolidColorBrush(Colors.Brown) : new SolidColorBrush(Colors.Black) };  
                tmp=tmp.AddDays(1); 
                Day2 = new DayOfWeekView(dayName(tmp), (tmp.Month == month)) { LineBrush = LineBrush, Font = this.Font, BrushDay = isHoliday(tmp) ? new SolidColorBrush(Colors.Brown) : new SolidColorBrush(Colors.Black) };  
                tmp=tmp.AddDays(1); 
                Day3 = new DayOfWeekView(dayName(tmp), (tmp.Month == month)) { LineBrush = LineBrush, Font = this.Font, BrushDay = isHoliday(tmp) ? new SolidColorBrush(Colors.Brown) : new SolidColorBrush(Colors.Black) }; 
                tmp=tmp.AddDays(1); 
                Day4 = new DayOfWeekView(dayName(tmp), (tmp.Month == month)) { LineBrush = LineBrush, Font = this.Font, BrushDay = isHoliday(tmp) ? new SolidColorBrush(Colors.Brown) : new SolidColorBrush(Colors.Black) }; 
                tmp=tmp.AddDays(1); 
                Day5 = new DayOfWeekView(dayName(tmp), (tmp.Month == month)) { LineBrush = LineBrush, Font = this.Font, BrushDay = isHoliday(tmp) ? new SolidColorBrush(Colors.Brown) : new SolidColorBrush(Colors.Black) }; 
                tmp=tmp.AddDays(1); 
                Day6 = new DayOfWeekView(dayName(tmp), (tmp.Month == month)) { LineBrush = LineBrush, Font = this.Font, BrushDay = isHoliday(tmp) ? new SolidColorBrush(Colors.Brown) : new SolidColorBrush(Colors.Black) }; 
                tmp=tmp.AddDays(1);
                Day7 = new DayOfWeekView(dayName(tmp), (tmp.Month == month)) { LineBrush = LineBrush, Font = this.Font, BrushDay = isHoliday(tmp) ? new SolidColorBrush(Colors.Brown) : new SolidColorBrush(Colors.Black) };

            }

            /// <summary>
            /// Raises PropertyChanged for any given name, so callers can refresh a binding without
            /// assigning a value.
            /// </summary>
            public void Notifica(string nome)
            {
                OnPropertyChanged(nome);
            }
            protected void OnPropertyChanged(string name)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
        }

        /// <summary>
        /// View model for one day row: the label text, whether the day falls in the week's
        /// reference month, and the brushes and font the row is drawn with.
        /// </summary>
        public class DayOfWeekView : INotifyPropertyChanged
        {
            #region NOTIFY PROPERTY CHANGED

            public event PropertyChangedEventHandler PropertyChanged;

            public void Notifica(string nome)
            {
                OnPropertyChanged(nome);
            }
            protected void OnPropertyChanged(string name)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
            #endregion


            #region MEMBRI E PROPRIETà

            string name = "";
            public string Name
            {
                get
                {
                    return name;
                }
                set
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
            bool inmonth = false;
            public bool InMonth
            {
                get
                {
                    return inmonth;
                }
                set
                {
                    inmonth = value;
                    OnPropertyChanged("InMonth");
                }
            }
            Brush dayBrush = new SolidColorBrush(Colors.Black);
            public Brush BrushDay
            {
                get { return dayBrush; }
                set
                {
                    dayBrush = value;
                    OnPropertyChanged("DayBrush");
                }
            }

            Brush lineBrush = new SolidColorBrush(Colors.Black);
            public Brush LineBrush
            {
                get { return lineBrush; }
                set
                {
                    lineBrush = value;
                    OnPropertyChanged("LineBrush");
                }
            }

            FontFamily font = new FontFamily("Arial");
            public FontFamily Font
            {
                get { return font; }
                set
                {
                    font = value;
                    OnPropertyChanged("Font");
                }
            }
            #endregion

            #region METODI
            /// <summary>
            /// Assigning through the properties raises PropertyChanged during construction, but no
            /// handler can be attached yet, so nothing is notified.
            /// </summary>
            public DayOfWeekView(string Name, bool InMonth)
            {
                this.Name = Name;
                this.InMonth = InMonth;

            }
            #endregion
        }


        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
        }

        

    }

}
