/*
 * Defines the data that calendar day cells and month views bind to: a set of numbered themes, a
 * view model for one day and a set of theme values for one month. Day and MeseView keep each value
 * in a private field with a default. Each setter raises PropertyChanged with the property's name
 * through that class's own Notifica, so a bound view redraws just that value. Days is an
 * observable list, so a bound month view also follows days being added or removed. The only
 * computation is ConvertDayWeek, which turns a DayOfWeek into an Italian name of the requested
 * length.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace GarbeRel
{
    /// <summary>
    /// Calendar themes by the number stored in TemaCalendario.
    /// </summary>
    public enum TipoTema
    {
        /// <summary>
        /// Each number is set explicitly, and 9 to 14 are unused. Reordering or renumbering the
        /// members changes which theme a stored number selects.
        /// </summary>
        Zentazo = 0,
        ZentazoBianco = 1,
        ZentazoMovie = 2,
        ZentazoMovie2 = 3,
        ZentazoMovie3 = 4,
        ZentazoGray = 5,
        ZentazoMinimal = 6,
        ZentazoMeteo = 7,
        ZentazoLinee = 8,
        SyvoVia1 = 15
    }

    /// <summary>
    /// One day cell of a month view.
    /// </summary>
    public interface IDay
    {
        /// <summary>
        /// Only a getter is required here; Day adds a setter that notifies bindings.
        /// </summary>
        string Giorno { get; }
    }

    /// <summary>
    /// View model of one day cell (ucHDay, ucVDay, ucDatario): the day number, its weekday name,
    /// the holiday caption and the brushes and sizes the month themes set.
    /// </summary>
    public class Day : IDay, INotifyPropertyChanged
    {
        public enum ITipoGiorno { Feriale, Festivo, Prefestivo }

        public event PropertyChangedEventHandler PropertyChanged;

        private string giorno = "";
        private string desGiorno = "";
        private string festivita = "";
        private ITipoGiorno tipoGiorno = ITipoGiorno.Feriale;
        /// <summary>
        /// Every Day creates its own brushes, so changing one cell's brush object does not touch
        /// another cell. Days made with the parameterless constructor show black text on
        /// transparent backgrounds.
        /// </summary>
        private Brush coloreFont = new SolidColorBrush(Colors.Black);
        private Brush brushDesGiorno = new SolidColorBrush(Colors.Black);
        private Brush backgroundDesGiorno = new SolidColorBrush(Colors.Transparent);
        private Brush backgroundInner = new SolidColorBrush(Colors.Transparent);
        /// <summary>
        /// No initializer, so it is zero on every side unless the four-argument constructor or the
        /// setter sets it.
        /// </summary>
        private Thickness borderThicknessLine;
        private Thickness borderThicknessDesGiorno = new Thickness(0);
        private Thickness marginInner = new Thickness(0);
        private Thickness marginFestivo = new Thickness(0);
        private FontFamily fontFamily = new FontFamily("Segoe UI");
        private double fontSize = 12;
        private double hDay = 60;
        private double hFestivo = 12;
        private Visibility showFestivo = Visibility.Visible;
        private VerticalAlignment lineAlignment = VerticalAlignment.Center;
        private TextAlignment textAlignment = TextAlignment.Center;

        public Day()
        {
        }

        /// <summary>
        /// giorno is the day number as shown, coloreFont its colour, festivita the holiday name
        /// ("" on ordinary days) and spessoreLinea the thickness of the cell's lines.
        /// </summary>
        public Day(string giorno, Brush coloreFont, string festivita, double spessoreLinea)
        {
            // Null strings become "" so bindings and length checks never see null. The brush is
            // stored as given, and the line thickness is made uniform on all four sides:
            // spessoreLinea 1.5 gives 1.5 left, top, right and bottom. Every other field keeps its
            // default.
            this.giorno = giorno ?? "";
            this.coloreFont = coloreFont;
            this.festivita = festivita ?? "";
            this.borderThicknessLine = new Thickness(spessoreLinea);
        }

        /// <summary>
        /// Each setter stores the value and notifies even when it equals the old one, so assigning
        /// the same value still makes bound views refresh.
        /// </summary>
        public string Giorno { get { return giorno; } set { giorno = value; Notifica("Giorno"); } }
        public string DesGiorno { get { return desGiorno; } set { desGiorno = value; Notifica("DesGiorno"); } }
        public string Festivita { get { return festivita; } set { festivita = value; Notifica("Festivita"); } }
        public ITipoGiorno TipoGiorno { get { return tipoGiorno; } set { tipoGiorno = value; Notifica("TipoGiorno"); } }
        public Brush ColoreFont { get { return coloreFont; } set { coloreFont = value; Notifica("ColoreFont"); } }
        public Brush BrushDesGiorno { get { return brushDesGiorno; } set { brushDesGiorno = value; Notifica("BrushDesGiorno"); } }
        public Brush BackgroundDesGiorno { get { return backgroundDesGiorno; } set { backgroundDesGiorno = value; Notifica("BackgroundDesGiorno"); } }
        public Brush BackgroundInner { get { return backgroundInner; } set { backgroundInner = value; Notifica("BackgroundInner"); } }
        public Thickness BorderThicknessLine { get { return borderThicknessLine; } set { borderThicknessLine = value; Notifica("BorderThicknessLine"); } }
        public Thickness BorderThicknessDesGiorno { get { return borderThicknessDesGiorno; } set { borderThicknessDesGiorno = value; Notifica("BorderThicknessDesGiorno"); } }
        public Thickness MarginInner { get { return marginInner; } set { marginInner = value; Notifica("MarginInner"); } }
        public Thickness MarginFestivo { get { return marginFestivo; } set { marginFestivo = value; Notifica("MarginFestivo"); } }
        public FontFamily FontFamily { get { return fontFamily; } set { fontFamily = value; Notifica("FontFamily"); } }
        public double FontSize { get { return fontSize; } set { fontSize = value; Notifica("FontSize"); } }
        public double HDay { get { return hDay; } set { hDay = value; Notifica("HDay"); } }
        public double HFestivo { get { return hFestivo; } set { hFestivo = value; Notifica("HFestivo"); } }
        public Visibility ShowFestivo { get { return showFestivo; } set { showFestivo = value; Notifica("ShowFestivo"); } }
        public VerticalAlignment LineAlignment { get { return lineAlignment; } set { lineAlignment = value; Notifica("LineAlignment"); } }
        public TextAlignment TextAlignment { get { return textAlignment; } set { textAlignment = value; Notifica("TextAlignment"); } }

        /// <summary>
        /// Italian weekday name: Estesa "Lunedì", Breve "Lun", Minima "L".
        /// </summary>
        public static string ConvertDayWeek(DayOfWeek giorno, TipoNotazione notazione)
        {
            string nome;
            switch (giorno)
            {
                case DayOfWeek.Monday: nome = "Lunedì"; break;
                case DayOfWeek.Tuesday: nome = "Martedì"; break;
                case DayOfWeek.Wednesday: nome = "Mercoledì"; break;
                case DayOfWeek.Thursday: nome = "Giovedì"; break;
                case DayOfWeek.Friday: nome = "Venerdì"; break;
                case DayOfWeek.Saturday: nome = "Sabato"; break;
                // Sunday, and any integer cast to DayOfWeek outside Monday to Saturday, falls into
                // the default and is named "Domenica".
                default: nome = "Domenica"; break;
            }
            // Shortening takes the first three or one characters of the full name. Wednesday gives
            // "Mercoledì" → "Mer" or "M", so in Minima both Tuesday and Wednesday read "M". Any
            // notation other than Breve or Minima returns the full name.
            switch (notazione)
            {
                case TipoNotazione.Breve: return nome.Substring(0, 3);
                case TipoNotazione.Minima: return nome.Substring(0, 1);
                default: return nome;
            }
        }

        /// <summary>
        /// Only listeners bound to the property with this exact name refresh. The names are plain
        /// strings, so renaming a property without changing its string silently stops updates for
        /// it.
        /// </summary>
        private void Notifica(string nome)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(nome));
        }
    }

    /// <summary>
    /// The days of one month, in order.
    /// </summary>
    public class Days : ObservableCollection<Day>
    {
    }

    /// <summary>
    /// Theme values of a month view, bound by its XAML and read by the code that colours the days.
    /// </summary>
    public class MeseView : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Weekdays default to black and Sunday to red. A theme that colours only some days leaves
        /// the rest at these values.
        /// </summary>
        private Brush coloreLunedi = new SolidColorBrush(Colors.Black);
        private Brush coloreMartedi = new SolidColorBrush(Colors.Black);
        private Brush coloreMercoledi = new SolidColorBrush(Colors.Black);
        private Brush coloreGiovedi = new SolidColorBrush(Colors.Black);
        private Brush coloreVenerdi = new SolidColorBrush(Colors.Black);
        private Brush coloreSabato = new SolidColorBrush(Colors.Black);
        private Brush coloreDomenica = new SolidColorBrush(Colors.Red);
        private Brush titoloMeseForeground = new SolidColorBrush(Colors.Black);
        private Brush titoloAnnoForeground = new SolidColorBrush(Colors.Black);
        private Brush backgroundDayWeek = new SolidColorBrush(Colors.Transparent);
        private Brush borderBrushDayWeek = new SolidColorBrush(Colors.Transparent);
        private Brush barBackGround = new SolidColorBrush(Colors.Transparent);
        private Brush barBrush = new SolidColorBrush(Colors.Transparent);
        /// <summary>
        /// These four layout values have no initializer and start at zero, so day-of-week headers
        /// and the bar have no border, margin or rounding until a theme sets them.
        /// </summary>
        private Thickness borderThicknessDayWeek;
        private Thickness marginDayWeek;
        private Thickness barBorder;
        private CornerRadius cornerRadius;
        private FontWeight dayFontWeight = FontWeights.Regular;
        /// <summary>
        /// Months default to Arial while each Day defaults to Segoe UI. The two are independent, so
        /// a theme sets both to make them match.
        /// </summary>
        private FontFamily fontFamily = new FontFamily("Arial");

        public Brush ColoreLunedi { get { return coloreLunedi; } set { coloreLunedi = value; Notifica("ColoreLunedi"); } }
        public Brush ColoreMartedi { get { return coloreMartedi; } set { coloreMartedi = value; Notifica("ColoreMartedi"); } }
        public Brush ColoreMercoledi { get { return coloreMercoledi; } set { coloreMercoledi = value; Notifica("ColoreMercoledi"); } }
        public Brush ColoreGiovedi { get { return coloreGiovedi; } set { coloreGiovedi = value; Notifica("ColoreGiovedi"); } }
        public Brush ColoreVenerdi { get { return coloreVenerdi; } set { coloreVenerdi = value; Notifica("ColoreVenerdi"); } }
        public Brush ColoreSabato { get { return coloreSabato; } set { coloreSabato = value; Notifica("ColoreSabato"); } }
        public Brush ColoreDomenica { get { return coloreDomenica; } set { coloreDomenica = value; Notifica("ColoreDomenica"); } }
        public Brush TitoloMeseForeground { get { return titoloMeseForeground; } set { titoloMeseForeground = value; Notifica("TitoloMeseForeground"); } }
        public Brush TitoloAnnoForeground { get { return titoloAnnoForeground; } set { titoloAnnoForeground = value; Notifica("TitoloAnnoForeground"); } }
        public Brush BackgroundDayWeek { get { return backgroundDayWeek; } set { backgroundDayWeek = value; Notifica("BackgroundDayWeek"); } }
        public Brush BorderBrushDayWeek { get { return borderBrushDayWeek; } set { borderBrushDayWeek = value; Notifica("BorderBrushDayWeek"); } }
        public Brush BarBackGround { get { return barBackGround; } set { barBackGround = value; Notifica("BarBackGround"); } }
        public Brush BarBrush { get { return barBrush; } set { barBrush = value; Notifica("BarBrush"); } }
        public Thickness BorderThicknessDayWeek { get { return borderThicknessDayWeek; } set { borderThicknessDayWeek = value; Notifica("BorderThicknessDayWeek"); } }
        public Thickness MarginDayWeek { get { return marginDayWeek; } set { marginDayWeek = value; Notifica("MarginDayWeek"); } }
        public Thickness BarBorder { get { return barBorder; } set { barBorder = value; Notifica("BarBorder"); } }
        public CornerRadius CornerRadius { get { return cornerRadius; } set { cornerRadius = value; Notifica("CornerRadius"); } }
        public FontWeight DayFontWeight { get { return dayFontWeight; } set { dayFontWeight = value; Notifica("DayFontWeight"); } }
        public FontFamily FontFamily { get { return fontFamily; } set { fontFamily = value; Notifica("FontFamily"); } }

        private void Notifica(string nome)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(nome));
        }
    }
}
