/*
 * Final page of the Facebook wizard, which asks for no input: half a second after it loads, it
 * reports itself complete to the hosting wizard with no data. Its EseguiAvanti, EseguiIndietro and
 * EseguiAnnulla hooks do nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


namespace TorvoLin.Wizard.Facebook
{
    /// <summary>
    /// Interaction logic for Fine.xaml
    /// </summary>
    public partial class Fine : UserControl,IWizardControl
    {
        public Fine()
        {
            InitializeComponent();
        }

        private FrameworkElement winparent;

        public void EseguiAvanti()
        {
        }

        public void EseguiIndietro()
        {
        }

        public void EseguiAnnulla()
        {
        }

        public FrameworkElement WinParent()
        {
            if (winparent == null)
            {
                winparent = (FrameworkElement)this.Parent;
                while (!(winparent is Window) && winparent != null)
                {
                    winparent = (FrameworkElement)winparent.Parent;

                }
            }
            return winparent;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Calling WinParent here fills the winparent cache before the tick needs it.
            WinParent();

            // The timer is created, subscribed and started, so time_Tick reports completion
            // shortly after load.
            DispatcherTimer time = new DispatcherTimer();
            time.Interval = new TimeSpan(0, 0, 0, 0, 500);
            time.Tick += time_Tick;
            time.Start();

        }

        /// <summary>
        /// The timer stops on its first tick, so completion is reported once per load, and null is
        /// recorded as this step's data.
        /// </summary>
        void time_Tick(object sender, EventArgs e)
        {
            ((DispatcherTimer)sender).Stop();
            WinParent();
            wizard.InfoComplete(this, null);
        }
    }
}
