using System;
using System.Windows;
using System.Windows.Threading;

namespace TorvoLin.Manager
{
    /// <summary>
    /// Start-up splash screen: BeginDisplay shows it, Loading writes the current step (and lets
    /// the screen repaint, since start-up runs on the UI thread), EndDisplay closes it.
    /// </summary>
    public partial class Splash : Window
    {
        private static Splash current;

        public Splash()
        {
            InitializeComponent();
        }

        public static void BeginDisplay()
        {
            if (current != null)
                return;
            current = new Splash();
            current.Show();
            // The splash must not become the application's main window.
            if (Application.Current != null && Application.Current.MainWindow == current)
                Application.Current.MainWindow = null;
            Refresh();
        }

        public static void Loading(string testo)
        {
            if (current == null)
                return;
            current.txtStato.Text = testo;
            Refresh();
        }

        public static void EndDisplay()
        {
            if (current == null)
                return;
            current.Close();
            current = null;
        }

        private static void Refresh()
        {
            current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
        }
    }
}
