/*
 * Shows one month as a horizontal strip of day cells, with a month-and-year title drawn as a
 * brush. Clicks, MeseAvanti and MeseIndietro change the month and year dependency properties and
 * then call setCalendar. setCalendar rebuilds the Day list Mese, marks each day as weekday,
 * Saturday, Sunday or holiday using Festivi and EasterDate, adds one ucHDay per day to the cached
 * wrap panel, centres the strip and finishes with SetTemaDatario. The theme step writes colours,
 * fonts and borders into the shared MeseView and into each Day. CostruisciDatario must run before
 * setCalendar so that wrp is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommonData;

namespace GarbeRel
{
    public partial class ucMonthHorizontal : UserControl, IDatario
    {

        #region DependencyProperty
        /// <summary>
        /// Theme index, default 1, read by SetTemaDatario, AggiustaDatario and setCalendar. The
        /// change callback ends in an empty instance handler, so changing it repaints nothing until
        /// SetTemaDatario or setCalendar runs again.
        /// </summary>
        public static DependencyProperty TemaCalendarioProperty = DependencyProperty.Register("TemaCalendario", typeof(int),
                typeof(ucMonthHorizontal), new PropertyMetadata(1, OnTemaCalendarioChanged));

        /// <summary>
        /// Displayed year, default 2013. As with the month, setting it does not rebuild the strip
        /// on its own.
        /// </summary>
        public static DependencyProperty AnnoCalendarioProperty = DependencyProperty.Register("AnnoCalendario",
                    typeof(int), typeof(ucMonthHorizontal), new PropertyMetadata(2013, OnYearChanged));

        /// <summary>
        /// Displayed month, 1–12 in normal use. setCalendar returns early on 0 and rolls values
        /// above 12 into later years.
        /// </summary>
        public static DependencyProperty MeseCalendarioProperty = DependencyProperty.Register("MeseCalendario",
                    typeof(int), typeof(ucMonthHorizontal), new PropertyMetadata(1, OnMonthChanged));
        #endregion

        #region Var
        /// <summary>
        /// Backing field of Notazione. SetTemaDatario reads it to choose the cell font size, and
        /// setCalendar reads the property to choose the day-name format.
        /// </summary>
        private TipoNotazione notazione;
        /// <summary>
        /// Single view model shared by the whole strip. SetTemaDatario sets it as the DataContext
        /// of the root's first element and fills it with weekday colours, bar brushes, title
        /// colours and the font.
        /// </summary>
        MeseView meseview = new MeseView();
        /// <summary>
        /// Cached wrap panel that holds the ucHDay cells. It is assigned only by CostruisciDatario,
        /// and setCalendar clears and fills it.
        /// </summary>
        WrapPanel wrp;

        /// <summary>
        /// One Day per calendar day of the displayed month, in date order. Each one is the
        /// DataContext of the ucHDay at the same position in wrp.
        /// </summary>
        Days Mese = new Days();
        #endregion

        #region Constructors
        public ucMonthHorizontal()
        {
            InitializeComponent();
        }
        #endregion

        #region Click angoli
        private void imgNext_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MeseAvanti();
        }

        private void imgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MeseIndietro();
        }
        #endregion

        #region MeseAvanti and back
        /// <summary>
        /// The property setters do not redraw, so the explicit setCalendar call at the end is what
        /// refreshes the strip. Example: month 12 becomes 13, which is above 12, so the month is
        /// set to 1 and the year goes up by one.
        /// </summary>
        public void MeseAvanti()
        {
            int i = MeseCalendario;
            i++;
            if (i > 12)
            {
                MeseCalendario = 1;
                AnnoCalendario++;
            }
            else
            {
                MeseCalendario = i;
            }
            setCalendar();
        }

        /// <summary>
        /// Mirror of MeseAvanti. Example: month 1 becomes 0, so the month is set to 12 and the year
        /// goes down by one before the rebuild.
        /// </summary>
        public void MeseIndietro()
        {
            int i = MeseCalendario;
            i--;
            if (i == 0)
            {
                MeseCalendario = 12;
                AnnoCalendario--;
            }
            else
            {
                MeseCalendario = i;

            }
            setCalendar();
        }
        #endregion
        #region H-day functions
        /// <summary>
        /// Computes the Easter Sunday date for a year with an epact-based method. Example for 2024:
        /// epact 19, full-moon value 25, weekday term 2517, so DomPasq = 25+7-(2542%7) = 31, which
        /// gives 31 March. For 2025 DomPasq is 51, which is above 31, so the month becomes April
        /// and the day 51-31 = 20.
        /// </summary>
        private static DateTime EasterDate(int Year)
        {
            int day = 3;
            int FPavsett = Year % 19 + 1;
            int FQCsecolo = Year / 100 + 1;
            int Fsolar = (3 * FQCsecolo / 4) - 12;
            int Flunar = (((8 * FQCsecolo) + 5) / 25) - 5;
            int FPssetti = 5 * Year / 4 - Fsolar - 10;
            int Fepatte = ((11 * FPavsett) + 20 + Flunar - Fsolar) % 30;
            // Epact corrections: 24 always becomes 25, and 25 becomes 26 when FPavsett is above
            // 11. This keeps the full-moon day from landing on the two values the method treats
            // specially.
            if (Fepatte == 24) { Fepatte++; }
            if ((Fepatte == 25) && (FPavsett > 11))
            { Fepatte++; }
            int Flunpiena = 44 - Fepatte;
            // Full-moon values below 21 are moved a month later, which keeps the result on or
            // after 21 March.
            if (Flunpiena < 21) { Flunpiena += 30; }
            int DomPasq = Flunpiena + 7 - ((Flunpiena + FPssetti) % 7);
            if (DomPasq > 31)
            { DomPasq -= 31; day = 4; }
            return new DateTime(Year, day, DomPasq);
        }

        #endregion
        #region IDatario Member

        /// <summary>
        /// Rebuilds the strip, then applies fixed recolourings to the day cells for particular
        /// months. Each step is wrapped in an empty catch, so a cell tree that does not match the
        /// cast chain leaves the strip unchanged instead of throwing.
        /// </summary>
        public void AggiustaDatario()
        {
            try
            {
                CostruisciDatario();
            }
            catch { }
            if (AnnoCalendario == 2017 && MeseCalendario == 12)
            {
                try
                {
                    // s and s1 are not read later. Only the loop below changes anything.
                    var s = Mese.Where(x => x.Giorno == "24").FirstOrDefault();
                    var s1 = Mese.Where(x => x.Giorno == "17").FirstOrDefault();



                    // The loop walks the cells in date order, so the "17" cell is met before the
                    // "24" cell. Its foreground is captured first and then copied to the 24th. If
                    // no "17" cell exists, the 24th turns green.
                    var wr = Cercawrap(); Brush clr = Brushes.Green;
                    foreach (ucHDay v in wr.Children)
                    {
                        // The cast chain assumes a fixed ucHDay visual tree: Viewbox, Grid,
                        // first-child Border, StackPanel, first-child StackPanel, second-child
                        // Border, TextBlock. Any other shape throws and ends up in the empty
                        // catch.
                        TextBlock t = (TextBlock)((Border)((StackPanel)((StackPanel)((Border)((Grid)((Viewbox)v.Content).Child).Children[0]).Child).Children[0]).Children[1]).Child;
                        if (t.Text == "17") clr = t.Foreground;
                        if (t.Text == "24") t.Foreground = clr;

                    }

                }
                catch { }
            }


            // From 2027 onward, the October cell for day 4 gets the theme's accent colour. This
            // matches Festivi, which adds 4 October only for years 2027 and later. Themes without
            // a case keep green.
            if (AnnoCalendario >= 2027 && MeseCalendario == 10)
            {
                try
                {
                    Brush clr = Brushes.Green;
                    switch (TemaCalendario)

                    {
                        case 0:
                            clr = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                            break;
                        case 1:
                            clr = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                            break;
                        case 2:
                            clr = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                            break;
                        case 3:
                            clr = new SolidColorBrush(Color.FromArgb(255, 0, 158, 224));
                            break;
                        case 4:
                            clr = new SolidColorBrush(Color.FromArgb(255, 241, 116, 173));
                            break;
                        case 5:
                            clr = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                            break;
                        case 15:
                            clr = new SolidColorBrush(Colors.Red);
                            break;
                        case 6:
                            clr = new SolidColorBrush(Colors.DimGray);
                            break;
                        case 7:
                            clr = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                            break;
                        case 8:
                            clr = new SolidColorBrush(Colors.Red);
                            break;

                    }
                    foreach (ucHDay v in Cercawrap().Children)
                    {
                        TextBlock t = (TextBlock)((Border)((StackPanel)((StackPanel)((Border)((Grid)((Viewbox)v.Content).Child).Children[0]).Child).Children[0]).Children[1]).Child;
                        // Both "4" and "04" are matched because the text shown in the cell is not
                        // tied to the unpadded string that setCalendar stores.
                        if (t.Text == "4" || t.Text == "04") t.Foreground = clr;


                    }
                }
                catch { }
            }
        }

        public IDay GetDay(int IDDay)
        {
            return null;
        }

        /// <summary>
        /// Required before any setCalendar call. It locates the wrap panel through the visual tree,
        /// caches it in wrp and rebuilds the month.
        /// </summary>
        public void CostruisciDatario()
        {
            wrp = Cercawrap();
            wrp.Children.Clear();
            setCalendar();
        }

        public void AggiornaDatario()
        {

        }

        public void SetTemaDatario()
        {
            SetTemaDatario(true);
        }

        public void SetTemaDatario(bool refreshanno)
        {
            // The root Content must be a Grid. Its first child, or that child's content when it is
            // a Viewbox, becomes the element bound to meseview.
            FrameworkElement fe = (FrameworkElement)((Grid)Content).Children[0];
            if (fe is Viewbox) fe = (FrameworkElement)((Viewbox)fe).Child;

            fe.DataContext = meseview;



            var fline = new SolidColorBrush(Colors.White);
            // Defaults used when the theme matches no case: white bar brush, null weekday and
            // Sunday brushes, and an Arial font.
            Brush BrushBackground = fline, BrushCerchio = null, BrushSfondogiorno, BrushTitoloAnno, BrushColoreweek = null;
            BrushSfondogiorno = new SolidColorBrush(Color.FromArgb(200, 000, 000, 0000));
            BrushTitoloAnno = new SolidColorBrush(Color.FromArgb(200, 000, 000, 0000));

            this.Background = new SolidColorBrush(Colors.Transparent);
            FontFamily Age = new FontFamily("Arial");
            Visibility showgen = Visibility.Visible;
            BrushSfondogiorno = new SolidColorBrush(Colors.Transparent);
            var TemaCa = TemaCalendario; switch (TemaCa)
            {
                case 0:
                    BrushBackground = new SolidColorBrush(Color.FromArgb(255, 26, 23, 27));
                    BrushCerchio = new SolidColorBrush(Color.FromArgb(255, 26, 23, 27));
                    BrushColoreweek = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                    BrushTitoloAnno = new SolidColorBrush(Color.FromArgb(255, 26, 23, 27));
                    BrushSfondogiorno = new SolidColorBrush(Color.FromArgb(000, 26, 23, 27));
                    // Embedded fonts are picked by a case-insensitive substring of their name.
                    // FirstOrDefault returns null when none match, and that null is then passed to
                    // every Day and to meseview.
                    Age = (CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("folio")).FirstOrDefault());
                    break;
                case 1:
                    BrushBackground = new SolidColorBrush(Colors.DimGray);
                    BrushCerchio = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                    BrushColoreweek = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                    BrushTitoloAnno = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                    BrushSfondogiorno = new SolidColorBrush(Colors.Transparent);
                    Age = (CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("pala")).FirstOrDefault());
                    showgen = Visibility.Hidden;
                    break;
                case 2:
                    BrushBackground = new SolidColorBrush(Colors.DimGray);
                    BrushCerchio = new SolidColorBrush(Color.FromArgb(255, 11, 114, 181));
                    BrushColoreweek = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                    BrushTitoloAnno = new SolidColorBrush(Colors.White);
                    BrushSfondogiorno = new SolidColorBrush(Color.FromArgb(255, 11, 114, 181));
                    Age = (CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("engraversgothic")).FirstOrDefault());
                    break;
                case 3:
                    BrushBackground = new SolidColorBrush(Colors.DimGray);
                    BrushCerchio = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                    BrushColoreweek = new SolidColorBrush(Color.FromArgb(255, 0, 158, 224));
                    BrushTitoloAnno = new SolidColorBrush(Color.FromArgb(255, 0, 158, 224));
                    Age = (CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("papa bear")).FirstOrDefault());
                    break;
                case 4:
                    BrushBackground = new SolidColorBrush(Colors.DimGray);
                    BrushCerchio = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                    BrushColoreweek = new SolidColorBrush(Color.FromArgb(255, 241, 116, 173));
                    BrushTitoloAnno = new SolidColorBrush(Color.FromArgb(255, 241, 116, 173));
                    Age = (CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("papa bear")).FirstOrDefault());
                    break; case 5:
                    BrushBackground = new SolidColorBrush(Color.FromArgb(255, 26, 23, 27));
                    BrushCerchio = new SolidColorBrush(Color.FromArgb(255, 26, 23, 27));
                    BrushColoreweek = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                    BrushTitoloAnno = new SolidColorBrush(Color.FromArgb(255, 26, 23, 27));

                    BrushSfondogiorno = new SolidColorBrush(Color.FromArgb(255, 236, 237, 237));
                    Age = (CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("bavro")).FirstOrDefault());

                    break;
                case 15:
                    BrushBackground = new SolidColorBrush(Colors.Transparent);

                    BrushTitoloAnno = new SolidColorBrush(Colors.Black);
                    BrushCerchio = new SolidColorBrush(Colors.Black);
                    BrushColoreweek = new SolidColorBrush(Colors.Red);
                    Age = new FontFamily("Times New Roman");
                    break;
                case 6:
                    BrushBackground = new SolidColorBrush(Colors.Black);
                    BrushCerchio = new SolidColorBrush(Colors.Black);
                    BrushColoreweek = new SolidColorBrush(Colors.DimGray);
                    BrushTitoloAnno = new SolidColorBrush(Colors.White);
                    BrushSfondogiorno = new SolidColorBrush(Colors.Black);
                    break;
                case 7:
                    BrushBackground = new SolidColorBrush(Colors.DimGray);
                    BrushCerchio = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                    BrushColoreweek = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                    BrushTitoloAnno = new SolidColorBrush(Color.FromArgb(255, 241, 116, 173));
                    Age = (CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains("papa bear")).FirstOrDefault());
                    break;
                case 8:
                    BrushBackground = new SolidColorBrush(Colors.White);
                    BrushCerchio = new SolidColorBrush(Colors.Black);
                    BrushColoreweek = new SolidColorBrush(Colors.Red);
                    break;
            }
            // Minimal notation collapses the holiday description, overriding any per-theme
            // visibility chosen above.
            if (Notazione == TipoNotazione.Minima)
            {
                showgen = Visibility.Collapsed;
            }
            var j = 0;

            // Theme 7 gives each weekday its own colour. Every other theme uses BrushCerchio for
            // Monday to Saturday and BrushColoreweek for Sunday.
            if (TemaCalendario == 7)
            {
                meseview.ColoreLunedi = new SolidColorBrush(Color.FromArgb(255, 0xe2, 0x00, 0x7a));
                meseview.ColoreMartedi = new SolidColorBrush(Color.FromArgb(255, 0x80, 0x36, 0x89));
                meseview.ColoreMercoledi = new SolidColorBrush(Color.FromArgb(255, 0x72, 0x9d, 0x24));
                meseview.ColoreGiovedi = new SolidColorBrush(Color.FromArgb(255, 0x0b, 0x72, 0xb5));
                meseview.ColoreVenerdi = new SolidColorBrush(Color.FromArgb(255, 0x04, 0x63, 0x2e));
                meseview.ColoreSabato = new SolidColorBrush(Color.FromArgb(255, 0x17, 0x25, 0x59));
                meseview.ColoreDomenica = new SolidColorBrush(Color.FromArgb(255, 0xbe, 0x0a, 0x26));
            }
            else
            {
                meseview.ColoreVenerdi = meseview.ColoreSabato = meseview.ColoreGiovedi = meseview.ColoreMercoledi = meseview.ColoreMartedi = meseview.ColoreLunedi = BrushCerchio;
                meseview.ColoreDomenica = BrushColoreweek;
            }
            foreach (var v in Mese)
            {
                v.HDay = 60;
                if (v.Giorno != "")
                {
                    // The weekday is matched by substring of the short name that ConvertDayWeek
                    // returns. If no branch matches, ColoreFont keeps the black, grey or red set
                    // in setCalendar.
                    var s = Day.ConvertDayWeek(new DateTime(AnnoCalendario, MeseCalendario, Convert.ToInt32(v.Giorno)).DayOfWeek, TipoNotazione.Breve);

                    if (s.ToLower().Contains("lun")) v.ColoreFont = (SolidColorBrush)meseview.ColoreLunedi;
                    else if (s.ToLower().Contains("mar")) v.ColoreFont = (SolidColorBrush)meseview.ColoreMartedi;
                    else if (s.ToLower().Contains("mer")) v.ColoreFont = (SolidColorBrush)meseview.ColoreMercoledi;
                    else if (s.ToLower().Contains("gio")) v.ColoreFont = (SolidColorBrush)meseview.ColoreGiovedi;
                    else if (s.ToLower().Contains("ven")) v.ColoreFont = (SolidColorBrush)meseview.ColoreVenerdi;
                    else if (s.ToLower().Contains("sab"))
                    {
                        v.ColoreFont = (SolidColorBrush)meseview.ColoreSabato;
                    }
                    else if (s.ToLower().Contains("dom")) v.ColoreFont = (SolidColorBrush)meseview.ColoreDomenica;

                }

                // This runs after the weekday colouring, so a holiday that falls on a weekday
                // takes the Sunday colour. Example: Easter Monday is coloured like a Sunday.
                if (v.TipoGiorno == Day.ITipoGiorno.Festivo)
                {
                    v.BrushDesGiorno = (SolidColorBrush)BrushColoreweek;
                    v.ColoreFont = (SolidColorBrush)meseview.ColoreDomenica;
                }
                v.ShowFestivo = showgen;
                // This replaces the font that setCalendar gave each Day, so the setCalendar choice
                // between Segoe UI and Comic Sans is overwritten here.
                v.FontFamily = Age;

                // Minimal notation shows fewer characters per cell, so the day number is drawn
                // larger: 45 instead of 39.
                if (notazione == TipoNotazione.Minima)
                    v.FontSize = 45;
                else
                    v.FontSize = 39;


                v.BackgroundDesGiorno = new SolidColorBrush(Colors.Transparent);
                if (TemaCalendario == 2)
                {
                    v.BackgroundDesGiorno = new SolidColorBrush(Color.FromArgb(255, 0xe4, 0xe8, 0xe8));
                }

                // Every cell except the last gets a right border, so the lines separate
                // neighbouring cells without a trailing edge. Example: with 30 days, cells 0–28
                // get a right border and cell 29 does not.
                if (j < Mese.Count - 1) v.BorderThicknessLine = new Thickness(0, 1, 1, 0);
                else v.BorderThicknessLine = new Thickness(0, 1, 0, 0);
                v.MarginInner = new Thickness(0);
                if (v.Giorno != "")
                {
                    if (TemaCalendario == 4)
                    {
                        v.BackgroundInner = new SolidColorBrush(Color.FromArgb(255, 0xf4, 0xd3, 0xe5));
                    }
                    else if (TemaCalendario == 3)
                    {
                        v.BackgroundInner = new SolidColorBrush(Color.FromArgb(255, 0xe2, 0xee, 0xf8));
                    }
                }

                meseview.DayFontWeight = FontWeights.Regular;
                j++;
            }


            // Month and year titles share one brush unless theme 7 overrides them below. CreaBrush
            // reads these values, so they must be set before the title is rebuilt.
            meseview.TitoloAnnoForeground = BrushTitoloAnno;
            meseview.TitoloMeseForeground = BrushTitoloAnno;
            if (TemaCalendario == 7)
            {
                meseview.TitoloMeseForeground = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                meseview.TitoloAnnoForeground = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
            }
            meseview.BackgroundDayWeek = new SolidColorBrush(Colors.Transparent);
            meseview.CornerRadius = new CornerRadius(0);
            if (TemaCalendario == 2)
            {
                meseview.BackgroundDayWeek = new SolidColorBrush(Color.FromArgb(255, 0xe4, 0xe8, 0xe8));
            }
            else if (TemaCalendario == 5)
            {
                meseview.CornerRadius = new CornerRadius(0, 0, 8, 8);
            }
            else if (TemaCalendario == 1)
            {
                meseview.CornerRadius = new CornerRadius(8);
            }
            meseview.MarginDayWeek = new Thickness(1, 0, 0, 0);
            meseview.BorderThicknessDayWeek = new Thickness(0, 0, 1, 0);
            meseview.BorderBrushDayWeek = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
            meseview.DayFontWeight = FontWeights.Regular;
            meseview.BarBackGround = BrushSfondogiorno;
            meseview.BarBorder = new Thickness(1);
            meseview.BarBrush = BrushBackground;
            meseview.FontFamily = Age;
            // The title brush is built from meseview, so it can only be regenerated after all
            // assignments above. Passing false keeps the current title.
            if (refreshanno)
            {
                var bordo = GetBordoTitolo();
                bordo.Background = this.CreaBrush();
                bordo.InvalidateArrange();
                bordo.InvalidateMeasure();
                bordo.UpdateLayout();
            }

        }
        /// <summary>
        /// Builds the title as a VisualBrush. The first letter of the month is at full size, the
        /// rest of the month name is at 0.9 of the control's FontSize and bottom-aligned, and the
        /// year follows. Example: March gives "  M", "ARZO " and " 2024  ".
        /// </summary>
        public VisualBrush CreaBrush()
        {
            string mese = "";
            // MeseCalendario must be 1–12 here. For any other value mese stays empty and the
            // Substring calls throw ArgumentOutOfRangeException.
            if (MeseCalendario == 1)
                mese = "Gennaio";
            if (MeseCalendario == 2)
                mese = "Febbraio";
            if (MeseCalendario == 3)
                mese = "Marzo";
            if (MeseCalendario == 4)
                mese = "Aprile";
            if (MeseCalendario == 5)
                mese = "Maggio";
            if (MeseCalendario == 6)
                mese = "Giugno";
            if (MeseCalendario == 7)
                mese = "Luglio";
            if (MeseCalendario == 8)
                mese = "Agosto";
            if (MeseCalendario == 9)
                mese = "Settembre";
            if (MeseCalendario == 10)
                mese = "Ottobre";
            if (MeseCalendario == 11)
                mese = "Novembre";
            if (MeseCalendario == 12)
                mese = "Dicembre";
            Border border = new Border() { Padding = new Thickness(10) };
            StackPanel sp = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal, Margin = new Thickness(10, 5, 10, 5) };
            sp.Children.Add(new TextPath() { FontFamily = meseview.FontFamily, Text = ("  " + mese.Substring(0, 1)).ToUpper(), Fill = meseview.TitoloMeseForeground, FontWeight = FontWeights.Regular, Stroke = meseview.TitoloMeseForeground, StrokeThickness = 0.3 });
            sp.Children.Add(new TextPath() { FontFamily = meseview.FontFamily, FontSize = this.FontSize * 0.9, Text = (mese.Substring(1) + " ").ToUpper(), Fill = meseview.TitoloMeseForeground, FontWeight = FontWeights.Regular, Stroke = meseview.TitoloMeseForeground, StrokeThickness = 0.3, VerticalAlignment = VerticalAlignment.Bottom });
            sp.Children.Add(new TextPath() { FontFamily = meseview.FontFamily, Text = " " + AnnoCalendario.ToString() + "  ", Fill = meseview.TitoloAnnoForeground, FontWeight = FontWeights.Regular, Stroke = meseview.TitoloAnnoForeground, StrokeThickness = 0.3 });

            border.Child = sp;

            //Generate the brush

            return new VisualBrush()
            {
                Stretch = Stretch.Uniform,
                Visual = border
            };
        }

        #endregion

        #region Mesi prova


        private void ucDatario_MeseIndietro(object sender, MouseButtonEventArgs e)
        {
            MeseIndietro();
        }

        private void ucDatario_MeseAvanti(object sender, MouseButtonEventArgs e)
        {
            MeseAvanti();
        }
        #endregion
        /// <summary>
        /// Returns every listed holiday for each calendar year from inizio.Year to fine.Year,
        /// whatever the days and months given. Callers look up exact dates in the result. The
        /// ContainsKey guards stop Dictionary.Add from throwing when two holidays fall on the same
        /// date.
        /// </summary>
        public static Dictionary<DateTime, string> Festivi(DateTime inizio, DateTime fine)
        {
            var lf = new Dictionary<DateTime, string>();

            for (var i = inizio.Year; i <= fine.Year; i++)

            {
                if (!lf.ContainsKey(new DateTime(i, 1, 1))) lf.Add(new DateTime(i, 1, 1), "Capodanno");
                if (!lf.ContainsKey(new DateTime(i, 1, 6))) lf.Add(new DateTime(i, 1, 6), "Epifania");
                if (!lf.ContainsKey(EasterDate(i))) lf.Add(EasterDate(i), "Pasqua");
                // Example: Easter 2011 was 24 April, so Easter Monday is 25 April. It is added
                // first, and the Liberazione entry for that date is then skipped.
                if (!lf.ContainsKey(EasterDate(i).AddDays(1))) lf.Add(EasterDate(i).AddDays(1), "Lunedì in Albis");
                if (!lf.ContainsKey(new DateTime(i, 4, 25))) lf.Add(new DateTime(i, 4, 25), "Liberazione");
                if (!lf.ContainsKey(new DateTime(i, 5, 1))) lf.Add(new DateTime(i, 5, 1), "Lavoratori");
                if (!lf.ContainsKey(new DateTime(i, 6, 2))) lf.Add(new DateTime(i, 6, 2), "Repubblica");
                if (!lf.ContainsKey(new DateTime(i, 8, 15))) lf.Add(new DateTime(i, 8, 15), "Ferragosto");
                // 4 October is a holiday only from 2027, the same cut-off that AggiustaDatario
                // uses for its October recolouring.
                if (i >= 2027 && !lf.ContainsKey(new DateTime(i, 10, 4))) lf.Add(new DateTime(i, 10, 4), "S.Francesco");
                if (!lf.ContainsKey(new DateTime(i, 11, 1))) lf.Add(new DateTime(i, 11, 1), "Ognissanti");
                if (!lf.ContainsKey(new DateTime(i, 12, 8))) lf.Add(new DateTime(i, 12, 8), "Immacolata");
                if (!lf.ContainsKey(new DateTime(i, 12, 25))) lf.Add(new DateTime(i, 12, 25), "Natale");
                if (!lf.ContainsKey(new DateTime(i, 12, 26))) lf.Add(new DateTime(i, 12, 26), "S.Stefano");
            }
            return lf;
        }
        #region old

        private int initpos(DateTime dt)
        {
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Monday: return 1;
                case DayOfWeek.Tuesday: return 2;
                case DayOfWeek.Wednesday: return 3;
                case DayOfWeek.Thursday: return 4;
                case DayOfWeek.Friday: return 5;
                case DayOfWeek.Saturday: return 6;
                case DayOfWeek.Sunday: return 0;
            }
            return 0;
        }

        #endregion

        #region Years and Monthes range

        /// <summary>
        /// The setter's refresh call does nothing, so a new notation takes effect only on the next
        /// setCalendar or SetTemaDatario.
        /// </summary>
        public TipoNotazione Notazione
        {
            get { return notazione; }
            set { notazione = value; if (this.IsLoaded) setYearMonthDay(); }
        }

        private void setYearMonthDay()
        {
        }

        #endregion

        /// <summary>
        /// Precondition: wrp is set by CostruisciDatario, otherwise Clear throws
        /// NullReferenceException. Any month or year of 0 leaves the existing strip untouched.
        /// </summary>
        public void setCalendar()
        {
            if (AnnoCalendario == 0 || MeseCalendario == 0) return;
            Mese.Clear(); wrp.Children.Clear();

            // Rolls months above 12 into later years. Example: month 14 of 2024 becomes month 2 of
            // 2025.
            while (MeseCalendario > 12)
            {
                AnnoCalendario++;
                MeseCalendario -= 12;
            }
            if (Mese.Count > 0) return;
            int DaysInmesefirst = DateTime.DaysInMonth(AnnoCalendario, MeseCalendario);
            // Holidays are computed for the whole year of the month. Only dates within the month
            // are looked up afterwards.
            var festividad = Festivi(new DateTime(AnnoCalendario, MeseCalendario, 1),
            new DateTime(AnnoCalendario, MeseCalendario, DaysInmesefirst));

            for (int g = 0; g < DaysInmesefirst; g++)
            {
                var festivitodes = "";
                var colorf = new SolidColorBrush(Colors.Black);
                var ticlasse = Day.ITipoGiorno.Feriale;
                // Sunday and Saturday are set first. A holiday then overrides either of them, and
                // Christmas Eve is handled last.
                if (new DateTime(AnnoCalendario, MeseCalendario, g + 1).DayOfWeek == DayOfWeek.Sunday)
                {
                    ticlasse = Day.ITipoGiorno.Festivo; colorf = new SolidColorBrush(Colors.Red);
                }
                if (new DateTime(AnnoCalendario, MeseCalendario, g + 1).DayOfWeek == DayOfWeek.Saturday)
                {
                    ticlasse = Day.ITipoGiorno.Prefestivo; colorf = new SolidColorBrush(Colors.Gray);
                }
                if (festividad.ContainsKey(new DateTime(AnnoCalendario, MeseCalendario, g + 1)))
                {
                    ticlasse = Day.ITipoGiorno.Festivo;
                    colorf = new SolidColorBrush(Colors.Red);
                    festivitodes = festividad[new DateTime(AnnoCalendario, MeseCalendario, g + 1)];
                }
                // 24 December becomes pre-holiday unless it is already a holiday. Example: in 2024
                // it is a Tuesday and turns grey. In 2017 it is a Sunday and stays red.
                if (MeseCalendario == 12 && g + 1 == 24 && ticlasse != Day.ITipoGiorno.Festivo)
                {
                    ticlasse = Day.ITipoGiorno.Prefestivo;
                    colorf = new SolidColorBrush(Colors.Gray);
                }
                Mese.Add(
                    new Day((g + 1).ToString(),
                                          colorf, festivitodes, 2
                                          )
                { TipoGiorno = ticlasse, FontFamily = TemaCalendario == 7 ? new FontFamily("Comic Sans MS") : new FontFamily("Segoe UI") });
                // The day name uses minimal notation only when the control is set to it, and the
                // short form otherwise.
                Mese[Mese.Count - 1].DesGiorno = Day.ConvertDayWeek(new DateTime(AnnoCalendario, MeseCalendario, g + 1).DayOfWeek, Notazione == TipoNotazione.Minima ? Notazione : TipoNotazione.Breve);
                // Cell width 30 is the unit that the centring margin below assumes.
                var ri = new ucHDay(); ri.Width = 30;
                ri.DataContext = Mese[Mese.Count - 1];

                wrp.Children.Add(ri);
                ri.InvalidateArrange();
                ri.UpdateLayout();
            }

            var gt = (FrameworkElement)this.Content;
            gt.Margin = new Thickness(0);
            // Pads both sides so that shorter months occupy the width of 31 cells. Example: 28
            // days gives (3*30)/2 = 45 on each side, and 30 days gives 15. The division is integer
            // division before conversion to double.
            if (Mese.Count < 31)
            {
                double k = ((31 - Mese.Count) * 30) / 2;
                gt.Margin = new Thickness(k, 0, k, 0);
            }
            this.SetTemaDatario();


        }

        #region DependencyProperty Year Month MeseView

        public int TemaCalendario
        {
            get { return (int)GetValue(TemaCalendarioProperty); }
            set { SetValue(TemaCalendarioProperty, value); }
        }

        /// <summary>
        /// The static callbacks only cast the sender and forward the new value. The instance
        /// handlers they call are empty.
        /// </summary>
        private static void OnTemaCalendarioChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = (ucMonthHorizontal)d;
            int newValue = (int)e.NewValue;
            c.OnTemaCalendarioChanged(newValue);
        }

        private void OnTemaCalendarioChanged(int Tema)
        {
        }


        public int AnnoCalendario
        {
            get { return (int)GetValue(AnnoCalendarioProperty); }
            set { SetValue(AnnoCalendarioProperty, value); }
        }

        private static void OnYearChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = (ucMonthHorizontal)d;
            int newValue = (int)e.NewValue;
            c.OnYearChanged(newValue);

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

        private static void OnMonthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = (ucMonthHorizontal)d;
            int newValue = (int)e.NewValue;
            c.OnMonthChanged(newValue);
        }

        private void OnMonthChanged(int Month)
        {

        }
        #endregion

        /// <summary>
        /// The root must be a Grid whose first child is a Viewbox holding either a StackPanel or a
        /// Border around one. The method returns the WrapPanel found inside the first Border child
        /// of that StackPanel, or null.
        /// </summary>
        WrapPanel Cercawrap()
        {
            StackPanel st = null;
            if (((Viewbox)((Grid)Content).Children[0]).Child is StackPanel)
                st = (StackPanel)((Viewbox)((Grid)Content).Children[0]).Child;
            else
                st = (StackPanel)((Border)((Viewbox)((Grid)Content).Children[0]).Child).Child;
            foreach (var ri in st.Children)
            {
                if (ri is Border)
                {
                    if (((Border)ri).Child is WrapPanel) return (WrapPanel)((Border)ri).Child;
                    else if (ri is WrapPanel) return (WrapPanel)ri;
                }
            }

            return null;
        }
        /// <summary>
        /// Uses the same StackPanel path as Cercawrap. It returns the inner Border of the first
        /// Border child that wraps another Border; SetTemaDatario paints that inner Border with the
        /// title brush.
        /// </summary>
        public Border GetBordoTitolo()
        {
            StackPanel st = null;
            if (((Viewbox)((Grid)Content).Children[0]).Child is StackPanel)
                st = (StackPanel)((Viewbox)((Grid)Content).Children[0]).Child;
            else
                st = (StackPanel)((Border)((Viewbox)((Grid)Content).Children[0]).Child).Child;
            foreach (var ri in st.Children)
            {
                if (ri is Border)
                {
                    if ((((Border)ri).Child) is Border)
                        return (Border)((Border)ri).Child;
                }
                else
                    return (Border)ri;
            }

            return null;
        }

    }
}
