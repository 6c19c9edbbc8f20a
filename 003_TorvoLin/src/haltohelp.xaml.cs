/*
 * Shows a help assistant window that searches a help manager for answers to the question typed in
 * textBox1 and pages through the results one at a time. Storyboards from the window's resources
 * drive opening and closing. The fx2 values are set in the constructor and set to new values when
 * a storyboard completes, and that handler then starts "openCall". Pressing Enter fills ls and
 * resets index, and the arrow shapes step through the results with scorririsposta. Losing focus
 * starts the close animation, and on closing the cbavviso state is written to the settings entry
 * for IDQuestion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using System.Windows.Input;
using System.Windows.Media.Animation;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per ZentazoHelp.xaml
    /// </summary>
    public partial class ZentazoHelp : Window
    {
        private CommonData.H5HelpManager mhelp;
        public string RispContest { get; set; }
        /// <summary>
        /// Static, so every instance of this window shares the last position where a window was
        /// dropped.
        /// </summary>
        public static Point Coordinate { get; set; }
        public int IDQuestion { get; set; }
        List<string> risposte = new List<string>();
        /// <summary>
        /// Position in ls of the answer on screen; -1 means no answer is shown yet.
        /// </summary>
        int index = -1;

        /// <summary>
        /// The ZentazoHelp window is a help assistant that answers questions typed into textBox1.
        /// </summary>
        public ZentazoHelp()
        {
            InitializeComponent();
            fx2.U3 = 0.1;
            fx2.U4 = 0.05;



            fx2.D1 = 0;
            fx2.D2 = 0.2;
            fx2.R4 = 0;
            fx2.R2 = 0;
            fx2.R3 = 0;
            fx2.R1 = 0;
            mhelp = CommonData.H5HelpManager.Load();

            // Setters in an object initializer run after the constructor, so RispContest is still
            // unset here and the default greeting is shown. win_Loaded repeats this check once a
            // caller's value is in place.
            if(RispContest == null)RispContest = "";
            if (RispContest != "")
            {
                textBlock3.Text = RispContest;
            }
            else
            {
                textBlock3.Text = "Io sono il tuo assistente inserisci una domanda nella casella in alto e io ti risponderò"
                + Environment.NewLine;
                textBlock3.Text += "Ad esempio inserisci la domanda \"Come faccio per iniziare?\""
                + Environment.NewLine;
            }
        }

        private void window_ContentRendered(object sender, EventArgs e)
        {
            Storyboard OpenWindow = this.FindResource("OpenWindow") as Storyboard;
            OpenWindow.Begin();

            cbavviso.Visibility = Visibility.Hidden;
            // The cbavviso checkbox is offered only when RispContest is non-empty.
            if (RispContest != "")
            {
                cbavviso.Visibility = Visibility.Visible;
            }
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Storyboard_Completed_1(object sender, EventArgs e)
        {
            // When this storyboard finishes, fx2 is moved to its end values and then the
            // "openCall" storyboard starts.
            fx2.U3 = 0;
            fx2.U4 = 0;



            fx2.D1 = 1;
            fx2.D2 = 1;
            fx2.R4 = 1;
            fx2.R2 = 1;
            fx2.R3 = 1;
            fx2.R1 = 1;
            Storyboard openCall = this.FindResource("openCall") as Storyboard;
            openCall.Begin();
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Storyboard Oclose = this.FindResource("CloseWindow") as Storyboard;
            Oclose.Begin();
        }

        /// <summary>
        /// Both arrows are disabled first, so an empty result leaves them disabled. At either end
        /// the index is clamped without changing the text on screen. For example, with 3 answers at
        /// index 2, a step of +1 gives 3, which is reset to 2, and only the back arrow is enabled.
        /// </summary>
        void scorririsposta(int inc)
        {
            avanti.IsEnabled = false;
            indietro.IsEnabled = false;
            if (ls.Count == 0) return;
            index+=inc;
            if (index >= ls.Count)
            {
                avanti.IsEnabled = false;
                indietro.IsEnabled = true;
                index = ls.Count - 1;
                
                return;
            }
            else if (index < 0)
            {
                index = 0;
                avanti.IsEnabled = true;
                indietro.IsEnabled = false;
                return;
            }
            else
            {
                avanti.IsEnabled = true;
                indietro.IsEnabled = true;
                // Each entry holds a List<string> at [0], whose first string is shown, and the
                // accuracy percentage at [1].
                textBlock3.Text = ((List<string>)ls[index][0])[0];
                textBlocka.Text = "Risp: " + (index + 1).ToString() + "/" + ls.Count.ToString() + " Accuratezza " + ls[index][1].ToString() + "%";
                return;
            }
        }

        List<object[]> ls;
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Return key runs a search; other keys type normally.
            if (e.Key != Key.Return)
            {
                return;
            }
            ls = mhelp.TrovaRisposte(textBox1.Text.Trim());
            // The arrows are visible only when there is more than one answer to page through.
            if (ls.Count >= 2)
            {
                avanti.Visibility = Visibility.Visible;
                indietro.Visibility = Visibility.Visible;
            }
            else
            {
                avanti.Visibility = Visibility.Hidden;
                indietro.Visibility = Visibility.Hidden;
            }
             
            if (ls.Count == 0)
            {
                textBlock3.Text = "Mi dispiace non sono in grado di aiutarti, ma so chi può farlo contatta le mie amiche del call center di JALRETIX.IT loro sapranno certamente come aiutarti ";
                return;
            }
            // Resetting to -1 and stepping by +1 shows the first answer with its counter, for
            // example "Risp: 1/3".
            index = -1;
            scorririsposta(1);

            return;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.DragMove();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // Records the window's top-left corner after a drag in the static Coordinate.
            Coordinate = new Point() { X = this.Left, Y = this.Top };
        }

        private void BlockArrow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // The arrow named "avanti" steps forward; any other arrow sender steps back.
            if ((sender as Microsoft.Expression.Shapes.BlockArrow).Name == "avanti")
            {
                scorririsposta(+1);
            }
            else
            {
                scorririsposta(-1);
            }

        }


        private void win_Loaded(object sender, RoutedEventArgs e)
        {
            if (RispContest != "")
            {
                textBlock3.Text = RispContest;
            }
            else
            {
                textBlock3.Text = "Io sono il tuo assistente inserisci una domanda nella casella in alto e io ti risponderò"
                + Environment.NewLine;
                textBlock3.Text += "Ad esempio inserisci la domanda \"Come faccio per iniziare?\""
                + Environment.NewLine;
            }
        }

        /// <summary>
        /// Losing activation starts the same close animation as the image click.
        /// </summary>
        private void win_Deactivated(object sender, EventArgs e)
        {
            Storyboard Oclose = this.FindResource("CloseWindow") as Storyboard;
            Oclose.Begin();
        }

        private void win_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // IDQuestion defaults to 0, so question 0's NoAvviso is written unless a negative id
            // was set.
            if (IDQuestion >= 0)
            {
                App.MySettings.Questions[this.IDQuestion].NoAvviso = cbavviso.IsChecked.Value;
            }
            
        }

    }
}
