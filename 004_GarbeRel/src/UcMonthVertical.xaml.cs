/*
 * Builds and styles a one-month vertical calendar strip. Each day becomes a Day object in Mese,
 * shown by a ucVDay control in the WrapPanel found inside the control's visual tree.
 * CostruisciDatario must run first: it caches that panel in wrp, which setCalendar clears and
 * refills. setCalendar marks each day as weekday, Saturday, Sunday or holiday, using Festivi and
 * EasterDate, and then calls SetTemaDatario. SetTemaDatario picks brushes and fonts from
 * TemaCalendario and writes them onto every Day, onto meseview (the DataContext) and onto the year
 * and month title borders. MeseAvanti and MeseIndietro step the month and rebuild.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Data;
using System.Windows.Threading;
using CommonData;



#endregion

namespace GarbeRel
{
    /// <summary>
    /// Interaction logic for ucMonthVertical.xaml
    /// </summary>
    public partial class ucMonthVertical : UserControl, IDatario
    {
        /// <summary>
        /// Theme selector, stored as an int and compared against TipoTema values cast to int. It
        /// defaults to 1. The change callback ends in an empty instance method, so setting it does
        /// not restyle anything; SetTemaDatario or setCalendar must be called afterwards.
        /// </summary>
        public static DependencyProperty TemaCalendarioProperty =
           DependencyProperty.Register("TemaCalendario", typeof(int), typeof(ucMonthVertical),
           new PropertyMetadata(1, new PropertyChangedCallback(OnTemaCalendarioChanged)));

        /// <summary>
        /// Displayed year, defaulting to 2013. Like the other two properties, changing it triggers
        /// no rebuild by itself.
        /// </summary>
        public static DependencyProperty AnnoCalendarioProperty =
          DependencyProperty.Register("AnnoCalendario", typeof(int), typeof(ucMonthVertical),
          new PropertyMetadata(2013, new PropertyChangedCallback(OnYearChanged)));

        /// <summary>
        /// Displayed month, 1 to 12, defaulting to 1. setCalendar does nothing while it is 0 and
        /// carries values above 12 into the year.
        /// </summary>
        public static DependencyProperty MeseCalendarioProperty =
           DependencyProperty.Register("MeseCalendario", typeof(int), typeof(ucMonthVertical),
           new PropertyMetadata(1, new PropertyChangedCallback(OnMonthChanged)));
        /// <summary>
        /// Backing field for Notazione. SetTemaDatario reads it to hide holiday names when it is
        /// Minima.
        /// </summary>
        private TipoNotazione notazione;
        /// <summary>
        /// Shared style object: setCalendar makes it the control's DataContext, and SetTemaDatario
        /// fills its weekday colours, title brushes, borders and font.
        /// </summary>
        MeseView meseview = new MeseView();
        /// <summary>
        /// Day entries for the displayed month, one per calendar day in date order. Entry n is the
        /// DataContext of the nth ucVDay child in wrp, because both are filled in the same loop.
        /// </summary>
        Days Mese = new Days();

        public ucMonthVertical()
        {

            InitializeComponent();
        }
        /// <summary>
        /// Mouse handler for the "next" image; it advances by one month and redraws.
        /// </summary>
        private void imgNext_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MeseAvanti();
        }

        /// <summary>
        /// Mouse handler for the "back" image; it steps back one month and redraws.
        /// </summary>
        private void imgBack_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            MeseIndietro();
        }

        /// <summary>
        /// Advances one month, wrapping December into January of the next year; for example 12/2024
        /// becomes 1/2025. The explicit setCalendar call is needed because the property change
        /// callbacks do not rebuild the grid.
        /// </summary>
        public void MeseAvanti()
        {
            int mese = MeseCalendario;
            mese++;
            if (mese > 12)
            {
                MeseCalendario = 1;
                AnnoCalendario += 1;
            }
            else
            {
                MeseCalendario = mese;
            }
            setCalendar();
        }

        /// <summary>
        /// Steps back one month, wrapping January into December of the previous year; for example
        /// 1/2025 becomes 12/2024. It then rebuilds through setCalendar.
        /// </summary>
        public void MeseIndietro()
        {
            int mese = MeseCalendario;
            mese--;
            if (mese == 0)
            {
                MeseCalendario = 12;
                AnnoCalendario -= 1;
            }
            else
            {
                MeseCalendario = mese;
            }

            setCalendar();


        }



        /// <summary>
        /// Computes Gregorian Easter Sunday from the golden number, century corrections and epact.
        /// Trace for 2024: golden 11, century 21, correzioneX 3, correzioneZ 1, domenica 2517,
        /// epatta 19, day 25. Then 25 + 7 − (2542 % 7) = 31 gives March 31. A day above 31 rolls
        /// into April.
        /// </summary>
        static DateTime EasterDate(int Year)
        {
            int month = 3;
            int golden = Year % 19 + 1;
            int century = Year / 100 + 1;
            int correzioneX = 3 * century / 4 - 12;
            int correzioneZ = (8 * century + 5) / 25 - 5;
            int domenica = 5 * Year / 4 - correzioneX - 10;
            int epatta = (11 * golden + 20 + correzioneZ - correzioneX) % 30;
            // The two epact bumps adjust for cases where the plain epact would give a wrong date;
            // for 2011 the epact is 25 with golden 17, so it becomes 26 and yields April 24.
            if (epatta == 24)
            {
                epatta++;
            }
            if (epatta == 25 && golden > 11)
            {
                epatta++;
            }
            // Start from the paschal full-moon day counted from March 1. Values under 21 are
            // pushed a lunar month later, so the date never falls before March 21.
            int day = 44 - epatta;
            if (day < 21)
            {
                day += 30;
            }
            // Moves forward to the Sunday strictly after the day found. `domenica` aligns the
            // weekday count with the year.
            day = day + 7 - (domenica + day) % 7;
            if (day > 31)
            {
                day -= 31;
                month = 4;
            }
            return new DateTime(Year, month, day);
        }

        /// <summary>
        /// Entry point for a first build. It locates and caches the day panel in wrp, empties it
        /// and then lays out the month. setCalendar relies on wrp already being set here.
        /// </summary>
        public void CostruisciDatario()
        {

            wrp = Cercawrap();
            wrp.Children.Clear();
            setCalendar();
        }

        #region Implementazione IDatario

        /// <summary>
        /// IDatario member; it returns null for every id.
        /// </summary>
        public IDay GetDay(int IDDay)
        {
            return null;
        }

        /// <summary>
        /// IDatario refresh member; its body does nothing.
        /// </summary>
        public void AggiornaDatario()
        {

        }

        /// <summary>
        /// Post-layout recolouring that edits the already built ucVDay visual trees directly
        /// instead of the Day objects. Each branch casts along a fixed child path inside ucVDay. If
        /// the template differs, a cast throws and the empty catch stops the loop, leaving the
        /// remaining days unchanged.
        /// </summary>
        public void AggiustaDatario()
        {
// December 2017 only: day 24 takes the foreground brush found on day 17's text.
if (AnnoCalendario == 2017 && MeseCalendario == 12)
            {
                try
                {
                    var dd = Mese.Where(x => x.Giorno == "24").FirstOrDefault();
                    var dddd = Mese.Where(x => x.Giorno == "17").FirstOrDefault();
                    var wrp = Cercawrap();
                    Brush br = Brushes.Green;
                    // Children are in date order, so "17" is seen before "24" and br holds day
                    // 17's brush by then. If day 17 were not found, the Green default would be
                    // used.
                    foreach (ucVDay child in wrp.Children)
                    {
                        TextBlock tbg = (TextBlock)((Border)((Grid)((Viewbox)child.Content).Child).Children[3]).Child;
                        if (tbg.Text == "17")
                        {
                            br = tbg.Foreground;
                        }
                        if (tbg.Text == "24")
                        {
                            tbg.Foreground = br;
                            // Second grid inside the day view; its first TextBlock is recoloured
                            // with the same brush.
                            Grid gr = (Grid)((Grid)((Viewbox)child.Content).Child).Children[1];
                            TextBlock tbg1 = (TextBlock)gr.Children[0];
                            TextBlock tbg2 = (TextBlock)gr.Children[0];
                            tbg1.Foreground = br;
                            tbg2.Foreground = br;

                        }

                    }

                }
                catch
                {
                }

            }
            else if (AnnoCalendario >= 2027 && MeseCalendario == 10)
            {
                try
                {
                    Brush br = Brushes.Green;
                    // Each case matches the titolobg brush that SetTemaDatario uses for holidays
                    // in the same theme. Any theme not listed keeps Green.
                    switch (TemaCalendario)
                    {
                        case ((int)TipoTema.Zentazo):
                            br = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                            break;
                        case ((int)TipoTema.ZentazoBianco):
                            br = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                            break;
                        case ((int)TipoTema.ZentazoMovie):
                            br = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                            break;
                        case ((int)TipoTema.ZentazoMovie2):
                            br = new SolidColorBrush(Color.FromArgb(255, 0, 158, 224));
                            break;
                        case ((int)TipoTema.ZentazoMovie3):
                            br = new SolidColorBrush(Color.FromArgb(255, 241, 116, 173));
                            break;
                        case ((int)TipoTema.ZentazoGray):
                            br = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                            break;
                        case ((int)TipoTema.SyvoVia1):
                            br = new SolidColorBrush(Colors.Red);
                            break;
                        case ((int)TipoTema.ZentazoMinimal):
                            br = new SolidColorBrush(Colors.DimGray);
                            break;
                        case ((int)TipoTema.ZentazoMeteo):
                            br = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                            break;
                        case ((int)TipoTema.ZentazoLinee):
                            br = new SolidColorBrush(Colors.Red);
                            break;
                    }
                    var dd = Mese.Where(x => x.Giorno == "4").FirstOrDefault();
                    var wrp = Cercawrap();

                    foreach (ucVDay child in wrp.Children)
                    {
                        // In this branch the day number is read from the first child's inner
                        // Border, and the grid is taken from the second child's Border. This path
                        // differs from the December branch.
                        Border bord = (Border)((Grid)((Viewbox)child.Content).Child).Children[0];
                        Grid gg = (Grid)((Border)((Grid)((Viewbox)child.Content).Child).Children[1]).Child;
                        TextBlock tb = (TextBlock)((Border)bord.Child).Child;
                        // Both "4" and "04" are accepted, so the match holds whichever form the
                        // day view shows.
                        if (tb.Text == "4" || tb.Text == "04")
                        {
                            tb.Foreground = br;
                            TextBlock tb1 = (TextBlock)gg.Children[0];
                            TextBlock tb2 = (TextBlock)gg.Children[0];
                            tb1.Foreground = br;
                            tb2.Foreground = br;
                        }

                    }
                }
                catch
                {
                }
            
            }
        }

        /// <summary>
        /// Applies the current TemaCalendario to every Day in Mese and to meseview, then draws the
        /// year and month titles. It runs at the end of setCalendar, after every Day and ucVDay
        /// exists. br becomes the bar brush, Titolo the weekday text colour, titolobg the Sunday
        /// and holiday colour, txtGiorname the title text and txtmese the title strip background.
        /// </summary>
        public void SetTemaDatario()
        {
            Brush br = new SolidColorBrush(Colors.White);
            Brush Titolo = null;
            Brush titolobg = null;

            Brush txtGiorname = new SolidColorBrush(Color.FromArgb(200, 0, 0, 0));
            Brush txtmese = new SolidColorBrush(Color.FromArgb(200, 0, 0, 0));


            this.Background = new SolidColorBrush(Colors.Transparent);

            // White overrides the semi-transparent default above. Themes that don't set txtmese
            // keep a white title strip.
            txtmese = new SolidColorBrush(Colors.White);

            FontFamily ff = new FontFamily("Arial");
            Visibility ShowFestivo = Visibility.Visible;
            // For a TemaCalendario value that matches no case, Titolo and titolobg stay null, so
            // day fonts end up with null brushes.
            switch (TemaCalendario)
            {
                case (int)TipoTema.Zentazo:
                    {

                        br = new SolidColorBrush(Color.FromArgb(255, 26, 23, 27));
                        Titolo = new SolidColorBrush(Color.FromArgb(255, 26, 23, 27));
                        titolobg = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                        txtGiorname = new SolidColorBrush(Color.FromArgb(255, 26, 23, 27));
                        txtmese = new SolidColorBrush(Color.FromArgb(0, 26, 23, 27));
                        // Embedded fonts are chosen by a case-insensitive substring of their name.
                        // When none matches, FirstOrDefault makes ff null, and that null is still
                        // assigned to every Day and title.
                        ff = CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("folio")).FirstOrDefault();
                        ShowFestivo = Visibility.Visible;
                    }
                    break;
                case (int)TipoTema.ZentazoBianco:
                    {

                        br = new SolidColorBrush(Colors.DimGray);
                        Titolo = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                        titolobg = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                        txtGiorname = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                        txtmese = new SolidColorBrush(Colors.Transparent);
                        ff = CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("pala")).FirstOrDefault();
                        // This theme hides the holiday-name line on each day. Themes that don't
                        // set ShowFestivo keep it visible.
                        ShowFestivo = Visibility.Hidden;
                    }
                    break;
                case (int)TipoTema.ZentazoMovie:
                    {

                        br = new SolidColorBrush(Colors.DimGray);
                        Titolo = new SolidColorBrush(Color.FromArgb(255, 11, 114, 181));
                        titolobg = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                        txtGiorname = new SolidColorBrush(Colors.White);
                        txtmese = new SolidColorBrush(Color.FromArgb(255, 11, 114, 181));
                        ff = CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("engraversgothic")).FirstOrDefault();
                    }
                    break;
                case (int)TipoTema.ZentazoMovie2:
                    {

                        br = new SolidColorBrush(Colors.DimGray);
                        Titolo = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                        titolobg = new SolidColorBrush(Color.FromArgb(255, 0, 158, 224));
                        txtGiorname = new SolidColorBrush(Color.FromArgb(255, 0, 158, 224));
                        ff = CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("papa bear")).FirstOrDefault();
                    }
                    break;
                case (int)TipoTema.ZentazoMovie3:
                    {

                        br = new SolidColorBrush(Colors.DimGray);
                        Titolo = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                        titolobg = new SolidColorBrush(Color.FromArgb(255, 241, 116, 173));
                        txtGiorname = new SolidColorBrush(Color.FromArgb(255, 241, 116, 173));
                        ff = CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("papa bear")).FirstOrDefault();
                    }
                    break;
                case (int)TipoTema.ZentazoGray:
                    {
                        br = new SolidColorBrush(Color.FromArgb(255, 26, 23, 27));
                        Titolo = new SolidColorBrush(Color.FromArgb(255, 26, 23, 27));
                        titolobg = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                        txtGiorname = new SolidColorBrush(Color.FromArgb(255, 26, 23, 27));
                        txtmese = new SolidColorBrush(Color.FromArgb(255, 236, 237, 237));
                        ff = CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("bavro")).FirstOrDefault();
                    }
                    break;
                case (int)TipoTema.SyvoVia1:
                    {
                        br = new SolidColorBrush(Colors.Transparent);
                        txtGiorname = new SolidColorBrush(Colors.Black);
                        Titolo = new SolidColorBrush(Colors.Black);
                        titolobg = new SolidColorBrush(Colors.Red);
                        ff = new FontFamily("Times New Roman");
                    }
                    break;
                case (int)TipoTema.ZentazoMinimal:
                    {
                        br = new SolidColorBrush(Colors.Black);
                        Titolo = new SolidColorBrush(Colors.Black);
                        titolobg = new SolidColorBrush(Colors.DimGray);
                        txtGiorname = new SolidColorBrush(Colors.White);
                        txtmese = new SolidColorBrush(Colors.Black);
                    }
                    break;
                case (int)TipoTema.ZentazoMeteo:
                    {
                        br = new SolidColorBrush(Colors.DimGray);
                        Titolo = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                        titolobg = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                        txtGiorname = new SolidColorBrush(Color.FromArgb(255, 241, 116, 173));
                        ff = CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("papa bear")).FirstOrDefault();
                    }
                    break;
                case (int)TipoTema.ZentazoLinee:
                    {
                        br = new SolidColorBrush(Colors.White);
                        Titolo = new SolidColorBrush(Colors.Black);
                        titolobg = new SolidColorBrush(Colors.Red);
                    }
                    break;
            }
            // Minima notation collapses the holiday line, overriding any theme choice.
            if (Notazione == TipoNotazione.Minima)
            {
                ShowFestivo = Visibility.Collapsed;
            }
            int i = 0;
            // Only the Meteo theme gives each weekday its own colour. Every other theme paints
            // Monday through Saturday with Titolo and Sunday with titolobg.
            if (TemaCalendario == (int)TipoTema.ZentazoMeteo)
            {
                meseview.ColoreLunedi = new SolidColorBrush(Color.FromArgb(255, 226, 0, 122));
                meseview.ColoreMartedi = new SolidColorBrush(Color.FromArgb(255, 128, 54, 137));
                meseview.ColoreMercoledi = new SolidColorBrush(Color.FromArgb(255, 114, 157, 36));
                meseview.ColoreGiovedi = new SolidColorBrush(Color.FromArgb(255, 11, 114, 181));
                meseview.ColoreVenerdi = new SolidColorBrush(Color.FromArgb(255, 4, 99, 46));
                meseview.ColoreSabato = new SolidColorBrush(Color.FromArgb(255, 23, 37, 89));
                meseview.ColoreDomenica = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
            }
            else
            {
                meseview.ColoreVenerdi = meseview.ColoreSabato = meseview.ColoreGiovedi = meseview.ColoreMercoledi = meseview.ColoreMartedi = meseview.ColoreLunedi = Titolo;
                meseview.ColoreDomenica = titolobg;
            } foreach (var day in Mese)
            {
                day.HDay = 60;
                if (day.Giorno != "")
                {
                    // The weekday comes from the real date of this entry. Its short name is
                    // matched by lowercase substring in the order Monday through Sunday, and the
                    // first match wins.
                    string nomeday = Day.ConvertDayWeek(new DateTime(AnnoCalendario, MeseCalendario, Convert.ToInt32(day.Giorno)).DayOfWeek, TipoNotazione.Breve);
                    if (nomeday.ToLower().Contains("lun"))
                    {
                        day.ColoreFont = (SolidColorBrush)meseview.ColoreLunedi;
                    }
                    else if (nomeday.ToLower().Contains("mar"))
                    {
                        day.ColoreFont = (SolidColorBrush)meseview.ColoreMartedi;
                    }
                    else if (nomeday.ToLower().Contains("mer"))
                    {
                        day.ColoreFont = (SolidColorBrush)meseview.ColoreMercoledi;
                    }
                    else if (nomeday.ToLower().Contains("gio"))
                    {
                        day.ColoreFont = (SolidColorBrush)meseview.ColoreGiovedi;
                    }
                    else if (nomeday.ToLower().Contains("ven"))
                    {
                        day.ColoreFont = (SolidColorBrush)meseview.ColoreVenerdi;
                    }
                    else if (nomeday.ToLower().Contains("sab"))
                    {
                        day.ColoreFont = (SolidColorBrush)meseview.ColoreSabato;
                    }
                    else if (nomeday.ToLower().Contains("dom"))
                    {
                        day.ColoreFont = (SolidColorBrush)meseview.ColoreDomenica;
                    }
                }
                // Holidays and Sundays, both marked Festivo in setCalendar, override the weekday
                // colour with titolobg. So a holiday on a Wednesday shows in the Sunday colour.
                if (day.TipoGiorno == Day.ITipoGiorno.Festivo)
                {
                    day.ColoreFont = (SolidColorBrush)titolobg;
                }
                day.ShowFestivo = ShowFestivo;
                day.FontFamily = ff;
                day.FontSize = 34;
                // With HDay fixed at 60, the holiday-name row is 60 / 5 = 12 units high.
                day.HFestivo = day.HDay / 5;
                day.MarginFestivo = new Thickness(0, 0, 0, -2);
                day.LineAlignment = VerticalAlignment.Top;
                day.TextAlignment = TextAlignment.Center;

                day.BackgroundDesGiorno = new SolidColorBrush(Colors.Transparent);
                if (TemaCalendario == (int)TipoTema.ZentazoMovie)
                {
                    day.BackgroundDesGiorno = new SolidColorBrush(Color.FromArgb(255, 228, 232, 232));
                }
                // Every day except the last gets a bottom line. In a 31-day month that is i = 0 to
                // 29; i = 30 gets none. Movie2 and Movie3 also drop the right-hand line.
                if (i < Mese.Count - 1)
                {
                    if (TemaCalendario == (int)TipoTema.ZentazoMovie2 || TemaCalendario == (int)TipoTema.ZentazoMovie3)
                    {
                        day.BorderThicknessLine = new Thickness(0, 0, 0, 1);
                    }
                    else
                    {
                        day.BorderThicknessLine = new Thickness(0, 0, 1, 1);

                    }
                    day.BorderThicknessDesGiorno = new Thickness(0, 0, 0, 1);
                }
                else
                {
                    if (TemaCalendario == (int)TipoTema.ZentazoMovie2 || TemaCalendario == (int)TipoTema.ZentazoMovie3)
                    {
                        day.BorderThicknessLine = new Thickness(0, 0, 0, 0);
                    }
                    else
                    {
                        day.BorderThicknessLine = new Thickness(0, 0, 1, 0);
                    }
                    day.BorderThicknessDesGiorno = new Thickness(0, 0, 0, 0);

                }
                if (TemaCalendario == (int)TipoTema.ZentazoMovie2 || TemaCalendario == (int)TipoTema.ZentazoMovie3 || TemaCalendario ==(int) TipoTema.ZentazoMeteo)
                {
                    day.MarginInner = new Thickness(0, 0, 8, 0);
                }
                else
                {
                    day.MarginInner = new Thickness(4, 2, 8, 0);
                }

                // The tinted inner background applies only to entries with a day number.
                if (day.Giorno != "")
                {
                    if (TemaCalendario == (int)TipoTema.ZentazoMovie3)
                    {
                        day.BackgroundInner = new SolidColorBrush(Color.FromArgb(255, 244, 211, 229));
                    }
                    else if (TemaCalendario == (int)TipoTema.ZentazoMovie2)
                    {
                        day.BackgroundInner = new SolidColorBrush(Color.FromArgb(255, 226, 238, 248));
                    }
                }
                meseview.DayFontWeight = FontWeights.Regular;
                i++;
            }
            // Title brushes default to txtGiorname. Meteo then overrides the month and year
            // separately.
            meseview.TitoloAnnoForeground = txtGiorname;
            meseview.TitoloMeseForeground = txtGiorname;
            if (TemaCalendario == (int)TipoTema.ZentazoMeteo)
            {
                meseview.TitoloMeseForeground = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                meseview.TitoloAnnoForeground = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
            }
            meseview.BackgroundDayWeek = new SolidColorBrush(Colors.Transparent);
            meseview.CornerRadius = new CornerRadius(0);
            // Per-theme extras: Movie gets a grey weekday band, Gray gets rounded bottom corners,
            // Bianco rounds all corners.
            if (TemaCalendario == (int)TipoTema.ZentazoMovie)
            {
                meseview.BackgroundDayWeek = new SolidColorBrush(Color.FromArgb(255, 228, 232, 232));
            }
            else if (TemaCalendario == (int)TipoTema.ZentazoGray)
            {
                meseview.CornerRadius = new CornerRadius(0, 0, 10, 10);
            }
            else if (TemaCalendario == (int)TipoTema.ZentazoBianco)
            {
                meseview.CornerRadius = new CornerRadius(10);
            }

            meseview.MarginDayWeek = new Thickness(1, 0, 0, 0);
            meseview.BorderThicknessDayWeek = new Thickness(0, 0, 1, 0);
            meseview.BorderBrushDayWeek = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
            meseview.DayFontWeight = FontWeights.Regular;

            meseview.BarBackGround = new SolidColorBrush(Colors.Red);
            meseview.BarBorder = new Thickness(1);
            meseview.BarBrush = br;
            meseview.FontFamily = ff;

            // Italian month name for the title. It stays empty if MeseCalendario is outside 1 to
            // 12.
            string mese = "";
            if (MeseCalendario == 1) { mese = "Gennaio"; }
            if (MeseCalendario == 2) { mese = "Febbraio"; }
            if (MeseCalendario == 3) { mese = "Marzo"; }
            if (MeseCalendario == 4) { mese = "Aprile"; }
            if (MeseCalendario == 5) { mese = "Maggio"; }
            if (MeseCalendario == 6) { mese = "Giugno"; }
            if (MeseCalendario == 7) { mese = "Luglio"; }
            if (MeseCalendario == 8) { mese = "Agosto"; }
            if (MeseCalendario == 9) { mese = "Settembre"; }
            if (MeseCalendario == 10) { mese = "Ottobre"; }
            if (MeseCalendario == 11) { mese = "Novembre"; }
            if (MeseCalendario == 12) { mese = "Dicembre"; }
            // The year goes into the title Border at child position 0 of the title panel.
            // GetBordoTitolo counts every child, not only Borders.
            Border bord1 = GetBordoTitolo(0);
            bord1.Margin = new Thickness(5);
            bord1.HorizontalAlignment = HorizontalAlignment.Stretch;
            // The text is rendered as a TextPath inside a VisualBrush with Uniform stretch, so it
            // scales to fill the border whatever its size.
            bord1.Background = new VisualBrush()
            {
                Stretch = Stretch.Uniform,
                Visual = new TextPath()
                             {
                                 FontFamily = ff,
                                 Text = AnnoCalendario.ToString(),
                                 Fill = meseview.TitoloAnnoForeground,
                                 FontWeight = FontWeights.Regular,
                                 Stroke = meseview.TitoloAnnoForeground,
                                 StrokeThickness = .3
                             }
            };
            // The month name goes into the Border at child position 2 of the same title panel.
            Border bord2 = GetBordoTitolo(2);
            bord2.Margin = new Thickness(5);
            bord2.Background = new VisualBrush()
            {
                Stretch = Stretch.Uniform,
                Visual = new TextPath()
                             {
                                 FontFamily = ff,
                                 Text = mese,
                                 Fill = meseview.TitoloMeseForeground,
                                 FontWeight = FontWeights.Regular,
                                 Stroke = meseview.TitoloMeseForeground,
                                 StrokeThickness = .3
                             }
            };
            // Forces an immediate measure and arrange pass so the new month title is laid out
            // before the method returns.
            bord2.InvalidateArrange();
            bord2.InvalidateMeasure();
            bord2.UpdateLayout();


            ((StackPanel)bord1.Parent).Background = txtmese;

        }

        /// <summary>
        /// Mouse handler that steps back one month; it has the same effect as imgBack.
        /// </summary>
        private void ucDatario_MeseIndietro(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MeseIndietro();
        }

        /// <summary>
        /// Mouse handler that advances one month; it has the same effect as imgNext.
        /// </summary>
        private void ucDatario_MeseAvanti(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MeseAvanti();

        }

        /// <summary>
        /// Returns the Italian public holidays, keyed by date, for every whole year from
        /// inizio.Year to fine.Year. The day and month parts of the bounds are ignored. Each date
        /// is added only if its key is absent, so the first name wins on a clash. In 2011, Easter
        /// Monday falls on April 25, so that date stays "Lunedì in Albis".
        /// </summary>
        public static Dictionary<DateTime, string> Festivi(DateTime inizio, DateTime fine)
        {
            var dd = new Dictionary<DateTime, string>();
            for (int i = inizio.Year; i <= fine.Year; i++)
            {
                if (!dd.ContainsKey(new DateTime(i, 1, 1)))
                    dd.Add(new DateTime(i, 1, 1), "Capodanno");
                if (!dd.ContainsKey(new DateTime(i, 1, 6)))
                    dd.Add(new DateTime(i, 1, 6), "Epifania");
                if (!dd.ContainsKey(EasterDate(i)))
                    dd.Add(EasterDate(i), "Pasqua");
                if (!dd.ContainsKey(EasterDate(i).AddDays(1)))
                    dd.Add(EasterDate(i).AddDays(1), "Lunedì in Albis");
                if (!dd.ContainsKey(new DateTime(i, 4, 25)))
                    dd.Add(new DateTime(i, 4, 25), "Liberazione");
                if (!dd.ContainsKey(new DateTime(i, 5, 1)))
                    dd.Add(new DateTime(i, 5, 1), "Lavoratori");
                if (!dd.ContainsKey(new DateTime(i, 6, 2)))
                    dd.Add(new DateTime(i, 6, 2), "Repubblica");
                if (!dd.ContainsKey(new DateTime(i, 8, 15)))
                    dd.Add(new DateTime(i, 8, 15), "Ferragosto");
                // October 4 counts as a holiday only from 2027 on. AggiustaDatario recolours that
                // day for October of the same years.
                if (i >= 2027 && !dd.ContainsKey(new DateTime(i, 10, 4)))
                    dd.Add(new DateTime(i, 10, 4), "S.Francesco");
                if (!dd.ContainsKey(new DateTime(i, 11, 1)))
                    dd.Add(new DateTime(i, 11, 1), "Ognissanti");
                if (!dd.ContainsKey(new DateTime(i, 12, 8)))
                    dd.Add(new DateTime(i, 12, 8), "Immacolata");
                if (!dd.ContainsKey(new DateTime(i, 12, 25)))
                    dd.Add(new DateTime(i, 12, 25), "Natale");
                if (!dd.ContainsKey(new DateTime(i, 12, 26)))
                    dd.Add(new DateTime(i, 12, 26), "S.Stefano");
            }
            return dd;
        }


        /// <summary>
        /// Maps a weekday to a Sunday-first column, Sunday 0 through Saturday 6, which is the same
        /// as the enum's numeric value. The final return 0 is reached only for values outside the
        /// enum.
        /// </summary>
        int initpos(DateTime dt)
        {
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Friday: { return 5; } break;
                case DayOfWeek.Monday: { return 1; } break;
                case DayOfWeek.Saturday: { return 6; } break;
                case DayOfWeek.Sunday: { return 0; } break;
                case DayOfWeek.Thursday: { return 4; } break;
                case DayOfWeek.Tuesday: { return 2; } break;
                case DayOfWeek.Wednesday: { return 3; } break;


            }
            return 0;
        }

        /// <summary>
        /// Notation level. Setting it after the control has loaded calls setYearMonthDay, whose
        /// body is empty. The value takes effect on the next SetTemaDatario.
        /// </summary>
        public TipoNotazione Notazione
        {
            get { return notazione; }
            set
            {
                notazione = value;
                if (this.IsLoaded)
                    setYearMonthDay();
            }
        }

        void setYearMonthDay()
        {
        }
        /// <summary>
        /// Day panel cached by CostruisciDatario. setCalendar uses it without a null check, so
        /// CostruisciDatario must run before any month change or rebuild.
        /// </summary>
        WrapPanel wrp;


        /// <summary>
        /// Rebuilds the month: it clears Mese and the panel, then adds one Day and one ucVDay per
        /// date, and finishes with SetTemaDatario. A year or month of 0 skips everything, leaving
        /// the previous grid in place.
        /// </summary>
        public void setCalendar()
        {
            if (AnnoCalendario == 0 || MeseCalendario == 0)
            {
                return;
            }

            this.DataContext = meseview;
            Mese.Clear();

            // Carries months above 12 into the year, so month 14 of 2024 becomes month 2 of 2025.
            // Values below 0 are not handled here.
            wrp.Children.Clear(); while (MeseCalendario > 12)
            {
                AnnoCalendario++;
                MeseCalendario -= 12;
            }
            if (Mese.Count > 0)
            {
                return;
            }

            int c = DateTime.DaysInMonth(AnnoCalendario, MeseCalendario);

            // Holidays are fetched for the whole displayed year, since Festivi works on whole
            // years; only lookups for this month's dates are used.
            var festivi = Festivi(new DateTime(AnnoCalendario, MeseCalendario, 1), new DateTime(AnnoCalendario, MeseCalendario, c));

            for (int i = 0; i < c; i++)
            {


                string festde = "";
                SolidColorBrush rosso = new SolidColorBrush(Colors.Black);
                Day.ITipoGiorno tipgiorn = Day.ITipoGiorno.Feriale;
                // Classification order matters. Sunday makes the day Festivo and Saturday makes it
                // Prefestivo. A listed holiday then overrides either with Festivo and supplies its
                // name.
                if (new DateTime(AnnoCalendario, MeseCalendario, i + 1).DayOfWeek == DayOfWeek.Sunday)
                {
                    tipgiorn = Day.ITipoGiorno.Festivo;
                    rosso = new SolidColorBrush(Colors.Red);
                }
                if (new DateTime(AnnoCalendario, MeseCalendario, i + 1).DayOfWeek == DayOfWeek.Saturday)
                {
                    tipgiorn = Day.ITipoGiorno.Prefestivo; rosso = new SolidColorBrush(Colors.Gray);
                }
                if (festivi.ContainsKey(new DateTime(AnnoCalendario, MeseCalendario, i + 1)))
                {
                    tipgiorn = Day.ITipoGiorno.Festivo;
                    rosso = new SolidColorBrush(Colors.Red);
                    festde = festivi[new DateTime(AnnoCalendario, MeseCalendario, i + 1)];

                }
                // December 24 becomes Prefestivo unless it is already Festivo; when it falls on a
                // Sunday it stays Festivo in red.
                if (MeseCalendario == 12 && (i + 1) == 24 && tipgiorn != Day.ITipoGiorno.Festivo)
                {
                    tipgiorn = Day.ITipoGiorno.Prefestivo; rosso = new SolidColorBrush(Colors.Gray);
                }
                // Only the SyvoVia1 theme uses short weekday names. Every other theme gets the
                // extended form.
                TipoNotazione Tiponotaz = TipoNotazione.Estesa;
                if (this.TemaCalendario == (int)TipoTema.SyvoVia1)
                {
                    Tiponotaz = TipoNotazione.Breve;
                }
                // Meteo days start with Comic Sans MS and others with Segoe UI. SetTemaDatario
                // later replaces FontFamily with the theme font.
                Mese.Add(new Day((i + 1).ToString(),
                rosso, festde, 2)
                {
                    TipoGiorno = tipgiorn,
                    FontFamily = this.TemaCalendario == (int)TipoTema.ZentazoMeteo ? new FontFamily("Comic Sans MS") : new FontFamily("Segoe UI")
                });
                Mese[Mese.Count - 1].DesGiorno = Day.ConvertDayWeek(new DateTime(AnnoCalendario, MeseCalendario, i + 1).DayOfWeek, Tiponotaz);
                // Each ucVDay is bound to the Day just added, keeping the panel children in step
                // with Mese by index. The fixed height sets each row's size.
                var gr = new ucVDay();
                gr.Height = 19.38;
                gr.DataContext = Mese[Mese.Count - 1];
                wrp.Children.Add(gr);
                gr.InvalidateArrange();
                gr.UpdateLayout();
            }
            // Theme styling is applied last because it walks the complete Mese list and needs the
            // last index to drop the final border.
            SetTemaDatario();
        }
        public int TemaCalendario
        {
            get { return (int)GetValue(TemaCalendarioProperty); }
            set { SetValue(TemaCalendarioProperty, value); }
        }

        /// <summary>
        /// Static callback required by the dependency property. It forwards the new theme to the
        /// instance overload below, whose body is empty.
        /// </summary>
        private static void OnTemaCalendarioChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucMonthVertical MonthCalendar = (ucMonthVertical)d;
            int dc = (int)e.NewValue;
            MonthCalendar.OnTemaCalendarioChanged(dc);
        }

        private void OnTemaCalendarioChanged(int Tema)
        {
        }
        public int AnnoCalendario
        {
            get { return (int)GetValue(AnnoCalendarioProperty); }
            set { SetValue(AnnoCalendarioProperty, value); }
        }

        /// <summary>
        /// Forwards the new year to an instance method with an empty body, so a year change alone
        /// doesn't redraw.
        /// </summary>
        private static void OnYearChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucMonthVertical MonthCalendar = (ucMonthVertical)d;
            int dc = (int)e.NewValue;
            MonthCalendar.OnYearChanged(dc);
        }

        private void OnYearChanged(int Year)
        {
        }
        public bool ShowAnnoCalendario { get; set; }

        public int MeseCalendario
        {
            get { return (int)GetValue(MeseCalendarioProperty); }
            set { SetValue(MeseCalendarioProperty, value); }
        }

        /// <summary>
        /// Forwards the new month to an instance method with an empty body. MeseAvanti and
        /// MeseIndietro call setCalendar themselves.
        /// </summary>
        private static void OnMonthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucMonthVertical MonthCalendar = (ucMonthVertical)d;
            int dc = (int)e.NewValue;
            MonthCalendar.OnMonthChanged(dc);
        }

        private void OnMonthChanged(int Month)
        {
        }

        /// <summary>
        /// Walks the control's fixed layout: the root Grid's first child is a Viewbox, holding a
        /// Border, holding a StackPanel. It returns that panel's first direct WrapPanel child, or
        /// null if there is none. A different layout throws InvalidCastException.
        /// </summary>
        WrapPanel Cercawrap()
        {
            var bord = (Border)((Viewbox)((Grid)this.Content).Children[0]).Child;
            var stck = (StackPanel)bord.Child;
            foreach (var x in stck.Children)
            {
                if (x is WrapPanel)
                {
                    return (WrapPanel)x;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the title Border at position liv. If the outer StackPanel's first child is
        /// itself a StackPanel, that inner panel is searched instead. liv counts every child, so
        /// liv 2 means the third child, and it is returned only if that child is a Border.
        /// Otherwise the result is null.
        /// </summary>
        public Border GetBordoTitolo(int liv)
        {
            var bord = (Border)((Viewbox)((Grid)this.Content).Children[0]).Child;
            var stck = (StackPanel)bord.Child;
            var i = 0;
            if (stck.Children.Count > 0)
            {
                if (stck.Children[0] is StackPanel)
                {
                    stck = (StackPanel)stck.Children[0];
                }
                foreach (var x in stck.Children)
                {
                    if (x is Border)
                    {
                        if (liv == i)
                        {
                            return (Border)x;
                        }
                    }
                    i++;
                }
            }
            return null;
        }

        #endregion
    }
}
