/*
 * Plays a tutorial video inside its parent element, which it shows and hides like a popup.
 * Play(source) with a path only loads the video and shows a prompt. Clicking the prompt calls
 * Play("") to rewind, start playback and start a 250 ms DispatcherTimer; after that, the same
 * click toggles pause. Each tick refreshes the elapsed and total time text, the progress bar in
 * seconds, and a cursor offset along the bar. The source field ties the video to a Remembermanager
 * entry whose NoAvviso flag the checkbox reads on load and writes back on exit.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Logica di interazione per Mediaplayer.xaml
    /// </summary>
    public partial class MediaPlayer : UserControl
    {
        /// <summary>
        /// Timer di sincronizzazione
        /// </summary>
        System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
        string source = "";
        /// <summary>
        /// Inizializza il componente
        /// </summary>
        public MediaPlayer()
        {
            InitializeComponent();

            // Four refreshes per second. The timer is created stopped and only starts once
            // playback does.
            this.timer.Interval = TimeSpan.FromMilliseconds(250);
            this.timer.Tick += new System.EventHandler(timer_Tick);
            this.timer.Stop();

           
           
            
        }

        /// <summary>
        /// Play del filmato
        /// </summary>
        /// <param name="source">Filmato sorgente</param>
        public void Play(string source)
        {
            this.timer.Stop();
            if (this.Parent != null)
                ((FrameworkElement)this.Parent).Visibility = System.Windows.Visibility.Visible;
            // A non-empty source only prepares the video and the prompt; an empty one restarts the
            // video already loaded.
            if (source != "")
            {
                this.source = source;
                // The checkbox mirrors the NoAvviso flag stored for this source.
                this.cbMostra.IsChecked = TorvoLin.Manager.Remembermanager.GetRemember(source).NoAvviso;
                this.txt.Text = "per vedere questo breve tutorial fa click sul tasto ";
                this.mediaPlayer.Source = new Uri(source, UriKind.RelativeOrAbsolute);
                Btext.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.mediaPlayer.Position = new TimeSpan(0, 0, 0);
                this.mediaPlayer.Play();
                if (mediaPlayer.Source != null)
                {
                    // Right after Play the duration may not be known yet; in that case the time
                    // text is left for the timer to fill.
                    if (this.mediaPlayer.NaturalDuration.HasTimeSpan)
                    {
                        this.mediaPlayerProgressBar.Minimum = 0;
                        Aggiornatime();
                    }
                }
                // Puts the position cursor back at the start of the bar.
                cursortime.Margin = new Thickness(0, 0, 0, 0);
                // Start the timer.
                this.timer.Start();
            }
           
        }
        /// <summary>
        /// Timer di sincronizzazione
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (mediaPlayer.Source != null)
            {
                if (this.mediaPlayer.NaturalDuration.HasTimeSpan)
                {
                    Aggiornatime();
                    this.mediaPlayerProgressBar.Maximum = mediaPlayer.NaturalDuration.TimeSpan.TotalSeconds;
                    this.mediaPlayerProgressBar.Value = mediaPlayer.Position.TotalSeconds;
                    // The cursor offset is the played fraction times the bar width: 30 s of 120 s
                    // on a 400-pixel bar gives a left margin of 100.
                    cursortime.Margin = new Thickness( (mediaPlayer.Position.TotalSeconds / mediaPlayer.NaturalDuration.TimeSpan.TotalSeconds)*mediaPlayerProgressBar.ActualWidth , 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Aggiorna il tempo
        /// </summary>
        private void Aggiornatime()
        {
            try
            {
                // Under an hour the time reads mm:ss, otherwise hh:mm:ss, so 75 s of 3 min shows
                // "01:15 di 03:00". Exceptions, such as a duration with no time span, are
                // swallowed.
                string tempocorrente = mediaPlayer.Position.Hours == 0 ? mediaPlayer.Position.ToString(@"mm\:ss") : mediaPlayer.Position.ToString(@"hh\:mm\:ss");
                string tempototale = mediaPlayer.NaturalDuration.TimeSpan.Hours == 0 ? mediaPlayer.NaturalDuration.TimeSpan.ToString(@"mm\:ss") : mediaPlayer.NaturalDuration.TimeSpan.ToString(@"hh\:mm\:ss");
                txtTime.Text = tempocorrente + " di " + tempototale;
            }
            catch { }
        
        }

        private void Chiudi_Click(object sender, RoutedEventArgs e)
        {
        
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Btext_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // While the prompt is visible, playback has not started. After that, the pause
            // element's visibility tracks playback and is visible while playing.
            if (Btext.Visibility == System.Windows.Visibility.Visible)
            {
                Btext.Visibility = System.Windows.Visibility.Collapsed;
                this.Play("");
                pause.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                if (pause.IsVisible)
                {
                    this.mediaPlayer.Pause();
                    pause.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    this.mediaPlayer.Play();
                    pause.Visibility = System.Windows.Visibility.Visible;
                }
            }    
        }

        private void mediaPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            pause.Visibility = System.Windows.Visibility.Collapsed;
            // Returns to the prompt state, so the next click replays from zero through Play("").
            this.txt.Text = "per rivedere questo breve tutorial fa click sul tasto ";
            Btext.Visibility = System.Windows.Visibility.Visible;
            timer.Stop();
   
        }

        private void mediaPlayer_MediaOpened(object sender, RoutedEventArgs e)
        {

        }

        private void Exit_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Saves the checkbox into the entry for the last source given to Play, then stops
            // playback. It hides the parent if there is one, otherwise the control itself.
            TorvoLin.Manager.Remembermanager.GetRemember(source).NoAvviso = this.cbMostra.IsChecked.Value;
            this.mediaPlayer.Stop();
            this.timer.Stop();
            if (this.Parent != null)
                ((FrameworkElement)this.Parent).Visibility = System.Windows.Visibility.Collapsed;
            else
                this.Visibility = System.Windows.Visibility.Collapsed;
        }

 

       
    }
}
