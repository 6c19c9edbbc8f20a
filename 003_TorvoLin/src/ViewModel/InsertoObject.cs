/*
 * Models an insert printed with two names. InsertoObject holds the names, the text mode, the
 * format, the price and the chosen style, while StileInserto and ColoriTestoInserto describe
 * styles and their colours. Assigning TipoTesto applies the selected style's Iniziali or Completo
 * string through SetStyleInsertoProperty. That call may move the format, set FontID and MaxLength,
 * cut the names and pick the colour preview. Setters raise notifications for the derived text
 * properties they affect.
 */
using CalroBex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace TorvoLin.ViewModel
{
    public class InsertoObject : Base_ViewModel
    {
        /// <summary>
        /// IsPresente is the inverse of this flag, so the NoGrazie setter raises notifications for
        /// both.
        /// </summary>
        bool noGrazie = false;
        /// <summary>
        /// Starts as 7x17 while prezzo stays 0, because the price is looked up from Prezzi only
        /// when Formato is assigned.
        /// </summary>
        string formato = "7x17";
        private double prezzo;
        string nome1 = "";
        string nome2 = "";
        /// <summary>
        /// Maps each format string to its price. It must be assigned and hold the key before
        /// Formato is set, since the Formato setter indexes it directly and a missing key throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<string, double> Prezzi { get; set; }
        int tipoTesto = 1;
        ObservableCollection<StileInserto> listStileInserto = new ObservableCollection<StileInserto>();
        StileInserto selectedStileInserto = null;
        public bool IsPresente { get { return !noGrazie; } }
        public bool NoGrazie { get { return noGrazie; } set { noGrazie = value; NotifyPropertyChanged("IsPresente"); NotifyPropertyChanged("NoGrazie"); } }
        /// <summary>
        /// Besides the price, a format change alters Nome and the full-name text, which puts a line
        /// break between the names only for 9x9, so those notifications are raised here too.
        /// </summary>
        public string Formato { get { return formato; } set { formato = value; this.prezzo = this.Prezzi[this.formato]; this.NotifyPropertyChanged("Formato"); this.NotifyPropertyChanged("TestoInserto"); this.NotifyPropertyChanged("TestoInsertoLinea"); this.NotifyPropertyChanged("Nome"); this.NotifyPropertyChanged("Prezzo"); } }
        /// <summary>
        /// Zero means no length limit: SetStyleInsertoProperty cuts the names only when this is
        /// above 0.
        /// </summary>
        int maxLength = 15;
        public int MaxLength { get { return maxLength; } set { maxLength = value; this.NotifyPropertyChanged("MaxLength"); } }

        public string Nome1 { get { return nome1; } set { nome1 = value; this.NotifyPropertyChanged("Nome1"); this.NotifyPropertyChanged("TestoInserto"); this.NotifyPropertyChanged("TestoInsertoLinea"); } }

        public string Nome2 { get { return nome2; } set { nome2 = value; this.NotifyPropertyChanged("Nome2"); this.NotifyPropertyChanged("TestoInserto"); this.NotifyPropertyChanged("TestoInsertoLinea"); } }

        /// <summary>
        /// 1 selects initials and 2 selects full names. Either value reapplies the matching style
        /// string of the selected style, which may change the format, font, length limit and names.
        /// Any other value applies no style, makes TestoInserto empty and shows as Nomi completi.
        /// </summary>
        public int TipoTesto { get { return tipoTesto; } set { tipoTesto = value; if (tipoTesto == 1) { if (SelectedStileInserto != null) SetStyleInsertoProperty(SelectedStileInserto.Iniziali); } else if (tipoTesto == 2) { if (SelectedStileInserto != null) SetStyleInsertoProperty(SelectedStileInserto.Completo); } this.NotifyPropertyChanged("TipoTesto"); NotifyPropertyChanged("DesTipoTesto"); this.NotifyPropertyChanged("TestoInserto"); this.NotifyPropertyChanged("TestoInsertoLinea"); } }

        /// <summary>
        /// Moves off a format the style hides, then applies one style string, "format|font|max
        /// length" entries separated by ';', to the resulting format and trims the names.
        /// </summary>
        private void SetStyleInsertoProperty(String dataString)
        {
            //e.g. dataString = 9x9|-1|15;4x20|0|10;7x17|60|13
            SelectedStileInserto.ShowInserto9x9 = !dataString.Contains("9x9|-1");
            // A format is hidden when its entry carries font -1, as 9x9 does in the example. With
            // an empty string all three formats stay visible.
            SelectedStileInserto.ShowInserto4x20 = !dataString.Contains("4x20|-1");
            SelectedStileInserto.ShowInserto7x17 = !dataString.Contains("7x17|-1");

            //Forzo il formato corretto
            if (Formato == "7x17")
            {
                // The replacement format goes through the Formato setter, so the price is looked
                // up again. The second choice in each branch is taken without checking its own
                // flag.
                if (!SelectedStileInserto.ShowInserto7x17)
                {
                    if (SelectedStileInserto.ShowInserto9x9)
                        this.Formato = "9x9";
                    else
                        this.Formato = "4x20";
                }
            }
            else if (Formato == "9x9")
            {
                if (!SelectedStileInserto.ShowInserto9x9)
                {
                    if (SelectedStileInserto.ShowInserto7x17)
                        this.Formato = "7x17";
                    else
                        this.Formato = "4x20";
                }
            }
            else if (Formato == "4x20")
            {
                if (!SelectedStileInserto.ShowInserto4x20)
                {
                    if (SelectedStileInserto.ShowInserto7x17)
                        this.Formato = "7x17";
                    else
                        this.Formato = "9x9";
                }
            }

            // Reset before parsing so that, when no entry matches the current format with a font
            // of 0 or more, MaxLength stays 0 and no cut happens, while FontID keeps its earlier
            // value.
            this.MaxLength = 0;
            if (dataString.Trim() == "")
                return;

            // Tracing the example with format 7x17: the 9x9 and 4x20 entries do not match and
            // 7x17|60|13 does, so FontID becomes 60 and MaxLength becomes 13. If one format
            // appears twice, the later entry wins.
            String[] data = dataString.Split(';');
            foreach (var item in data)
            {
                var d = item.Split('|');
                // d[1] is read only after the format matches, so a short entry for another format
                // is skipped. A matching entry needs three fields, with integers in the last two,
                // or the indexing or conversion throws.
                if (d[0] == this.Formato && Convert.ToInt32(d[1]) >= 0)
                {
                    this.FontID = Convert.ToInt32(d[1]);
                    this.MaxLength = Convert.ToInt32(d[2]);
                }
            }

            // With MaxLength 13, a 16-letter Nome1 keeps its first 13 letters. The cut goes
            // through the Nome setters, so the text notifications fire.
            if (this.maxLength > 0)
            {
                if (Nome1.Length > this.maxLength)
                    Nome1 = Nome1.Substring(0, this.maxLength);
                if (Nome2.Length > this.maxLength)
                    Nome2 = Nome2.Substring(0, this.maxLength);
            }

            //Stato correttamente il preview a seconda del tipo di testo

            if (this.SelectedStileInserto.SelectedColor != null)
                this.SelectedStileInserto.SelectedColor.Preview = this.tipoTesto == 1 ? this.SelectedStileInserto.SelectedColor.Preview1 : this.SelectedStileInserto.SelectedColor.Preview2 == null ? this.SelectedStileInserto.SelectedColor.Preview1 : this.SelectedStileInserto.SelectedColor.Preview2;
        }

        public int FontID { get { return fontID; } set { fontID = Convert.ToInt32(value); NotifyPropertyChanged("FontID"); } }

        public double Prezzo { get { return this.prezzo; } set { this.prezzo = value; NotifyPropertyChanged("Prezzo"); } }

        /// <summary>
        /// Choosing a style only raises notifications. Its style string is applied the next time
        /// TipoTesto is assigned.
        /// </summary>
        public StileInserto SelectedStileInserto
        {
            get
            {
                return this.selectedStileInserto;
            }
            set
            {
                this.selectedStileInserto = value;
                this.NotifyPropertyChanged("SelectedStileInserto");
                this.NotifyPropertyChanged("TestoInserto");
                this.NotifyPropertyChanged("TestoInsertoLinea");
                this.NotifyPropertyChanged("ShowInserto4x20");
                this.NotifyPropertyChanged("ShowInserto7x17");
                this.NotifyPropertyChanged("ShowInserto9x9");
                this.NotifyPropertyChanged("ShowInsertoInziali");
                this.NotifyPropertyChanged("ShowInsertoNomeCompleto");
            }
        }

        public ObservableCollection<StileInserto> ListStileInserto
        {
            get
            {
                return listStileInserto;

            }
        }

        /// <summary>
        /// Built from the trimmed names on every read. In initials mode, mario and rossi give M. R.
        /// In full-name mode they give MARIO ROSSI, or MARIO and ROSSI on two lines for 9x9,
        /// because the final ToUpper overrides the per-letter casing.
        /// </summary>
        public string TestoInserto
        {
            get
            {
                string testo = "";
                if (tipoTesto == 1)
                {
                    // A blank name is skipped, and the separator is added only when text already
                    // exists, so a lone second name gives R. with no leading space.
                    if (nome1.Trim() != "")
                        testo = nome1.Trim().Substring(0, 1).ToUpper() + ".";
                    if (nome2.Trim() != "")
                        testo += (testo != "" ? " " : "") + nome2.Trim().Substring(0, 1).ToUpper() + ".";
                }
                else if (tipoTesto == 2)
                {
                    string spazio = " ";
                    if (this.Formato.ToLower() == "9x9")
                        spazio = Environment.NewLine;

                    if (nome1.Trim() != "")
                        testo = nome1.Trim().Substring(0, 1).ToUpper();
                    if (nome1.Trim().Length > 1)
                        testo += nome1.Trim().Substring(1).ToLower();

                    if (nome2.Trim() != "")
                        testo += (testo != "" ? spazio : "") + nome2.Trim().Substring(0, 1).ToUpper();
                    if (nome2.Trim().Length > 1)
                        testo += nome2.Trim().Substring(1).ToLower();
                }

                // Every read of the text also raises a FontID notification.
                this.NotifyPropertyChanged("FontID");
                return testo.ToUpper();
            }
        }

        /// <summary>
        /// Same text with the 9x9 line break replaced by a space, for single-line display.
        /// </summary>
        public string TestoInsertoLinea { get { return this.TestoInserto.Replace(Environment.NewLine, " "); } }

        public string DesTipoTesto { get { String testo = ""; if (tipoTesto == 1) testo = "Iniziali"; else testo = "Nomi completi"; return testo; } }

        /// <summary>
        /// Any format other than 9x9 and 7x17, such as 4x20, is named Wide.
        /// </summary>
        public string Nome { get { if (formato == "9x9") return "Quadrato"; else if (formato == "7x17") return "Rettangolare"; else return "Wide"; } }

        int fontID = 1;
    }

    /// <summary>
    /// One insert style: its description, price and colour choices, and the Iniziali and Completo
    /// strings that InsertoObject parses. It also holds per-format visibility flags, which only
    /// SetStyleInsertoProperty sets.
    /// </summary>
    public class StileInserto : Base_ViewModel
    {
        String descrizione = "";
        ObservableCollection<ColoriTestoInserto> colors = new ObservableCollection<ColoriTestoInserto>();
        double prezzo;
        int id;
        ColoriTestoInserto selectedColor = null;
        String insertiNO = "";
        public int ID { get { return id; } set { this.id = value; this.NotifyPropertyChanged("ID"); } }
        public String Descrizione { get { return descrizione; } set { descrizione = value; NotifyPropertyChanged("Descrizione"); } }
        public ObservableCollection<ColoriTestoInserto> Colors { get { return colors; } }
        /// <summary>
        /// Computed from Colors on read; adding or removing colours raises no notification for it.
        /// </summary>
        public bool ShowColors { get { return this.Colors.Count > 0; } }

        public double Prezzo
        {
            get
            {
                return prezzo;
            }
            set
            {
                prezzo = value;
                NotifyPropertyChanged("Prezzo");
            }
        }

        public String InsertiNO
        {
            get
            {
                return insertiNO;
            }
            set
            {
                insertiNO = value;
                NotifyPropertyChanged("InsertiNO");
            }
        }

        public bool ShowInserti { get { return false; } }


        private bool showInserto9x9 { get; set; }
        private bool showInserto7x17 { get; set; }
        private bool showInserto4x20 { get; set; }
        public bool ShowInserto9x9 { get { return showInserto9x9; } set { showInserto9x9 = value; NotifyPropertyChanged("ShowInserto9x9"); } }
        public bool ShowInserto7x17 { get { return showInserto7x17; } set { showInserto7x17 = value; NotifyPropertyChanged("ShowInserto7x17"); } }
        public bool ShowInserto4x20 { get { return showInserto4x20; } set { showInserto4x20 = value; NotifyPropertyChanged("ShowInserto4x20"); } }

        public bool ShowInsertoInziali { get { return Iniziali != ""; } }
        public bool ShowInsertoNomeCompleto { get { return Completo != ""; } }

        string iniziali = "";
        /// <summary>
        /// Changing a style string raises the ShowInserto notifications but does not recompute the
        /// flags. They change only when InsertoObject applies the string.
        /// </summary>
        public string Iniziali { get { return iniziali; } set { iniziali = value; NotifyPropertyChanged("Iniziali"); NotifyPropertyChanged("ShowInserto9x9"); NotifyPropertyChanged("ShowInserto7x17"); NotifyPropertyChanged("ShowInserto4x20"); } }
        string completo = "";
        public string Completo { get { return completo; } set { completo = value; NotifyPropertyChanged("Iniziali"); NotifyPropertyChanged("ShowInserto9x9"); NotifyPropertyChanged("ShowInserto7x17"); NotifyPropertyChanged("ShowInserto4x20"); } }

        public ColoriTestoInserto SelectedColor
        {
            get
            {
                return selectedColor;
            }
            set
            {
                selectedColor = value;
                NotifyPropertyChanged("SelectedColor");
                NotifyPropertyChanged("Preview");
            }
        }

        public override String ToString()
        {
            return this.Descrizione;
        }

    }

    /// <summary>
    /// One text colour of a style: a name, a colour string turned into a brush, a selection flag
    /// shown as visibility, and two preview files, one of which is copied into Preview.
    /// </summary>
    public class ColoriTestoInserto : Base_ViewModel
    {
        int id = 0;
        public int ID { get { return id; } set { this.id = value; NotifyPropertyChanged("ID"); } }
        String descrizione = "";
        String descolore = "";
        bool isSelect = false;
        public String Descrizione { get { return descrizione; } set { descrizione = value; NotifyPropertyChanged("Descrizione"); } }
        public String DesColore { get { return descolore; } set { this.descolore = value; NotifyPropertyChanged("DesColore"); NotifyPropertyChanged("Colore"); } }
        public System.Windows.Media.Brush Colore
        {
            // A new brush is built on every read. descolore must be a string that ColorConverter
            // can parse, such as a colour name or a #RRGGBB value.
            get { return new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(descolore)); }
        }

        public bool IsSelect { get { return isSelect; } set { isSelect = value; NotifyPropertyChanged("IsSelect"); NotifyPropertyChanged("IsVisible"); } }

        CommonData.FileDownloadInfo preview = null;
        /// <summary>
        /// SetStyleInsertoProperty sets this to Preview1 in initials mode and to Preview2 in
        /// full-name mode, falling back to Preview1 when Preview2 is null.
        /// </summary>
        public CommonData.FileDownloadInfo Preview { get { return preview; } set { this.preview = value; NotifyPropertyChanged("Preview"); } }

        public CommonData.FileDownloadInfo Preview1 { get; set; }
        public CommonData.FileDownloadInfo Preview2 { get; set; }

        public Visibility IsVisible { get { if (this.IsSelect == false) return Visibility.Collapsed; else return Visibility.Visible; } }

        public override String ToString()
        {
            return this.Descrizione;
        }
    }
}
