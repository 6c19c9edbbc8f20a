using System;
using TorvoLin.Threading;

namespace TorvoLin.Manager
{
    /// <summary>
    /// The "please wait" window shown while a remote call runs (order confirmation); EndDisplay
    /// closes it and does nothing when none is open.
    /// </summary>
    public static class wait
    {
        private static Loading loading;

        public static void BeginDisplay(string message)
        {
            EndDisplay();
            loading = new Loading();
            loading.Show(message);
        }

        public static void EndDisplay()
        {
            Loading l = loading;
            loading = null;
            if (l != null)
                l.Dispatcher.Invoke(new Action(l.Close));
        }
    }
}
