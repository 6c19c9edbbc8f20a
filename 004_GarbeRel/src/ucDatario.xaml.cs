using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GarbeRel
{
    /// <summary>
    /// Month grid calendar: a title, the weekday names and one cell per day in weeks starting on
    /// Monday, with Sundays and holidays in red.
    /// </summary>
    public partial class ucDatario : UserControl, IDatario
    {
        private readonly Days Mese = new Days();

        public ucDatario()
        {
            InitializeComponent();
        }

        public int MeseCalendario { get; set; }

        public int AnnoCalendario { get; set; }

        public bool ShowAnnoCalendario { get; set; }

        public int TemaCalendario { get; set; }

        public TipoNotazione Notazione { get; set; }

        /// <summary>
        /// Layout code chosen with the calendar (0, 20, 30 ...), kept for the page that saves it.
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
                    Foreground = i == 6 ? Brushes.Red : Brushes.Black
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
                Brush colore = Brushes.Black;
                string festa = "";
                if (data.DayOfWeek == DayOfWeek.Sunday || festivi.ContainsKey(data))
                {
                    tipo = Day.ITipoGiorno.Festivo;
                    colore = Brushes.Red;
                    if (festivi.ContainsKey(data)) festa = festivi[data];
                }
                else if (data.DayOfWeek == DayOfWeek.Saturday)
                {
                    tipo = Day.ITipoGiorno.Prefestivo;
                }
                Day day = new Day(g.ToString(), colore, festa, 0) { TipoGiorno = tipo };
                day.DesGiorno = Day.ConvertDayWeek(data.DayOfWeek, Notazione);
                Mese.Add(day);
                grdGiorni.Children.Add(new TextBlock()
                {
                    Text = day.Giorno,
                    Foreground = colore,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    ToolTip = festa == "" ? null : festa
                });
            }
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
