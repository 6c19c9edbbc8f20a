using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace GarbeRel
{
    /// <summary>
    /// Month grid calendar: a title, the weekday names and one cell per day in weeks starting on
    /// Monday, drawn in the colours and font of TemaCalendario with Sundays and holidays in its
    /// accent colour, and shaped by RapportoCalendario.
    /// </summary>
    public partial class ucDatario : UserControl, IDatario
    {
        private readonly Days Mese = new Days();

        public ucDatario()
        {
            InitializeComponent();
        }

        // The parts are reached in the shown tree, not by x:Name: a page saved by XamlWriter would
        // repeat the names of every calendar on it, and XamlReader refuses a name twice.
        private DockPanel pnlMese { get { return (DockPanel)((Viewbox)Content).Child; } }
        private Border brdTitolo { get { return (Border)pnlMese.Children[0]; } }
        private TextBlock txtTitolo { get { return (TextBlock)brdTitolo.Child; } }
        private Border brdSettimana { get { return (Border)pnlMese.Children[1]; } }
        private UniformGrid grdSettimana { get { return (UniformGrid)brdSettimana.Child; } }
        private UniformGrid grdGiorni { get { return (UniformGrid)pnlMese.Children[2]; } }

        public int MeseCalendario { get; set; }

        public int AnnoCalendario { get; set; }

        public bool ShowAnnoCalendario { get; set; }

        public int TemaCalendario { get; set; }

        public TipoNotazione Notazione { get; set; }

        /// <summary>
        /// Layout code chosen with the calendar (0, 20, 30 ...). 0 (HVN1) and 30 (HVN9) are the
        /// landscape grid, 330 by 200 as the element manager sizes it; any other code is square.
        /// </summary>
        public int RapportoCalendario { get; set; }

        /// <summary>
        /// The Italian holidays of the years from inizio to fine.
        /// </summary>
        public static Dictionary<DateTime, string> Festivi(DateTime inizio, DateTime fine)
        {
            return ucMonthHorizontal.Festivi(inizio, fine);
        }

        public void AggiornaDatario()
        {
            txtTitolo.Text = TitoloMese();
        }

        public void CostruisciDatario()
        {
            setCalendar();
        }

        /// <summary>
        /// Rebuilds the grid for MeseCalendario/AnnoCalendario; months above 12 carry into the
        /// year, and a year or month of 0 leaves the grid empty.
        /// </summary>
        public void setCalendar()
        {
            Mese.Clear();
            grdSettimana.Children.Clear();
            grdGiorni.Children.Clear();
            pnlMese.Height = RapportoCalendario == 0 || RapportoCalendario == 30 ? pnlMese.Width * 200 / 330 : pnlMese.Width;
            Brush[] colori = SetTemaDatario();
            if (AnnoCalendario == 0 || MeseCalendario == 0) return;
            while (MeseCalendario > 12)
            {
                AnnoCalendario++;
                MeseCalendario -= 12;
            }
            txtTitolo.Text = TitoloMese();
            DateTime lunedi = new DateTime(2018, 1, 1);
            for (int i = 0; i < 7; i++)
            {
                grdSettimana.Children.Add(new TextBlock()
                {
                    Text = Day.ConvertDayWeek(lunedi.AddDays(i).DayOfWeek, Notazione),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Foreground = colori[i],
                    FontFamily = txtTitolo.FontFamily
                });
            }
            int giorni = DateTime.DaysInMonth(AnnoCalendario, MeseCalendario);
            DateTime primo = new DateTime(AnnoCalendario, MeseCalendario, 1);
            Dictionary<DateTime, string> festivi = Festivi(primo, primo.AddDays(giorni - 1));
            // Monday is column 0, so Sunday (DayOfWeek 0) is column 6.
            int vuote = ((int)primo.DayOfWeek + 6) % 7;
            for (int i = 0; i < vuote; i++) grdGiorni.Children.Add(new Border());
            for (int g = 1; g <= giorni; g++)
            {
                DateTime data = new DateTime(AnnoCalendario, MeseCalendario, g);
                Day.ITipoGiorno tipo = Day.ITipoGiorno.Feriale;
                Brush colore = colori[((int)data.DayOfWeek + 6) % 7];
                string festa = "";
                if (data.DayOfWeek == DayOfWeek.Sunday || festivi.ContainsKey(data))
                {
                    tipo = Day.ITipoGiorno.Festivo;
                    colore = colori[6];
                    if (festivi.ContainsKey(data)) festa = festivi[data];
                }
                else if (data.DayOfWeek == DayOfWeek.Saturday)
                {
                    tipo = Day.ITipoGiorno.Prefestivo;
                }
                Day day = new Day(g.ToString(), colore, festa, 0) { TipoGiorno = tipo };
                day.DesGiorno = Day.ConvertDayWeek(data.DayOfWeek, Notazione);
                Mese.Add(day);
                grdGiorni.Children.Add(new Border()
                {
                    Background = cella,
                    Margin = new Thickness(0.5),
                    Child = new TextBlock()
                    {
                        Text = day.Giorno,
                        Foreground = colore,
                        FontFamily = txtTitolo.FontFamily,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center,
                        ToolTip = festa == "" ? null : festa
                    }
                });
            }
        }

        /// <summary>
        /// Background of the day cells set by SetTemaDatario.
        /// </summary>
        private Brush cella = Brushes.Transparent;

        /// <summary>
        /// Applies the colours and font of TemaCalendario as ucMonthHorizontal.SetTemaDatario does:
        /// the title bar (background, border, corners), the title, the weekday row and the day
        /// cells take the theme's brushes. Returns the day colours from Monday to Sunday; Sunday's
        /// is also the holidays'. Themes not named keep black days, red Sundays and Arial.
        /// </summary>
        private Brush[] SetTemaDatario()
        {
            Brush bordo = Brushes.White, feriale = Brushes.Black, domenica = Brushes.Red, sfondo = Brushes.Transparent;
            Brush titolo = new SolidColorBrush(Color.FromArgb(200, 0, 0, 0));
            Brush settimana = Brushes.Transparent;
            CornerRadius angoli = new CornerRadius(0);
            FontFamily font = new FontFamily("Arial");
            string nomefont = null;
            cella = Brushes.Transparent;
            switch (TemaCalendario)
            {
                case 0:
                    bordo = feriale = titolo = new SolidColorBrush(Color.FromArgb(255, 26, 23, 27));
                    domenica = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                    nomefont = "folio";
                    break;
                case 1:
                    bordo = Brushes.DimGray;
                    feriale = titolo = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                    domenica = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                    nomefont = "pala";
                    angoli = new CornerRadius(8);
                    break;
                case 2:
                    bordo = Brushes.DimGray;
                    feriale = sfondo = new SolidColorBrush(Color.FromArgb(255, 11, 114, 181));
                    domenica = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                    titolo = Brushes.White;
                    settimana = new SolidColorBrush(Color.FromArgb(255, 0xe4, 0xe8, 0xe8));
                    nomefont = "engraversgothic";
                    break;
                case 3:
                    bordo = Brushes.DimGray;
                    feriale = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                    domenica = titolo = new SolidColorBrush(Color.FromArgb(255, 0, 158, 224));
                    cella = new SolidColorBrush(Color.FromArgb(255, 0xe2, 0xee, 0xf8));
                    nomefont = "papa bear";
                    break;
                case 4:
                    bordo = Brushes.DimGray;
                    feriale = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                    domenica = titolo = new SolidColorBrush(Color.FromArgb(255, 241, 116, 173));
                    cella = new SolidColorBrush(Color.FromArgb(255, 0xf4, 0xd3, 0xe5));
                    nomefont = "papa bear";
                    break;
                case 5:
                    bordo = feriale = titolo = new SolidColorBrush(Color.FromArgb(255, 26, 23, 27));
                    domenica = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                    sfondo = new SolidColorBrush(Color.FromArgb(255, 236, 237, 237));
                    angoli = new CornerRadius(0, 0, 8, 8);
                    nomefont = "bavro";
                    break;
                case 15:
                    bordo = Brushes.Transparent;
                    titolo = Brushes.Black;
                    font = new FontFamily("Times New Roman");
                    break;
                case 6:
                    bordo = feriale = sfondo = Brushes.Black;
                    domenica = Brushes.DimGray;
                    titolo = Brushes.White;
                    break;
                case 7:
                    bordo = Brushes.DimGray;
                    domenica = new SolidColorBrush(Color.FromArgb(255, 190, 10, 38));
                    titolo = new SolidColorBrush(Color.FromArgb(255, 88, 88, 90));
                    nomefont = "papa bear";
                    break;
            }
            if (nomefont != null)
            {
                font = CommonData.Utility.FontEmbedded.Where(x => x.ToString().ToLower().Contains(nomefont)).FirstOrDefault() ?? font;
            }
            brdTitolo.Background = sfondo;
            brdTitolo.BorderBrush = bordo;
            brdTitolo.CornerRadius = angoli;
            brdSettimana.Background = settimana;
            txtTitolo.Foreground = titolo;
            txtTitolo.FontFamily = font;
            // Theme 7 gives each weekday its own colour; the others share one for Monday to
            // Saturday.
            if (TemaCalendario == 7)
            {
                return new Brush[]
                {
                    new SolidColorBrush(Color.FromArgb(255, 0xe2, 0x00, 0x7a)), new SolidColorBrush(Color.FromArgb(255, 0x80, 0x36, 0x89)),
                    new SolidColorBrush(Color.FromArgb(255, 0x72, 0x9d, 0x24)), new SolidColorBrush(Color.FromArgb(255, 0x0b, 0x72, 0xb5)),
                    new SolidColorBrush(Color.FromArgb(255, 0x04, 0x63, 0x2e)), new SolidColorBrush(Color.FromArgb(255, 0x17, 0x25, 0x59)),
                    new SolidColorBrush(Color.FromArgb(255, 0xbe, 0x0a, 0x26))
                };
            }
            return new Brush[] { feriale, feriale, feriale, feriale, feriale, feriale, domenica };
        }

        /// <summary>
        /// Redraws the grid so theme and options set since the last build take effect.
        /// </summary>
        public void AggiustaDatario()
        {
            CostruisciDatario();
        }

        /// <summary>
        /// The day with number IDDay in the current month, or null when there is none.
        /// </summary>
        public IDay GetDay(int IDDay)
        {
            if (IDDay < 1 || IDDay > Mese.Count) return null;
            return Mese[IDDay - 1];
        }

        private string TitoloMese()
        {
            if (MeseCalendario < 1 || MeseCalendario > 12) return "";
            string nome = new System.Globalization.CultureInfo("it-IT").DateTimeFormat.GetMonthName(MeseCalendario);
            nome = char.ToUpper(nome[0]) + nome.Substring(1);
            return ShowAnnoCalendario ? nome + " " + AnnoCalendario : nome;
        }
    }
}
