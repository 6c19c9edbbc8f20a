/*
 * Starts or stops a separate UI thread that shows the Loading window.
 */
using System.Windows.Threading;
using System.Threading;
using TorvoLin.Threading;

namespace TorvoLin.Threading
{
    public class Threading
    {
        private static Loading load = null;
        private static Thread newThread = new Thread(DoLoad);

        public static void ExecuteStopWait()
        {
            if (newThread.IsAlive)
            {
                newThread.Abort();
            }
            else
            {
                // A new Thread object is built for each start, and WPF windows need an STA thread.
                newThread = new Thread(DoLoad);
                newThread.SetApartmentState(ApartmentState.STA);
                newThread.IsBackground = true;
                newThread.Start();
            }
        }

        public static void DoLoad()
        {
            load = new Loading();
            load.Show();
            // Runs the message loop that keeps the window alive on this thread.
            Dispatcher.Run();
        }
    }
}
