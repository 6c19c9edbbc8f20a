using System.Windows;
using System.Windows.Interop;
using Forms = System.Windows.Forms;

namespace EsploraFoto
{
    /// <summary>
    /// The monitor a WPF window is on, read through WinForms Screen.
    /// </summary>
    public class WpfScreen
    {
        private readonly Forms.Screen screen;

        internal WpfScreen(Forms.Screen screen)
        {
            this.screen = screen;
        }

        /// <summary>
        /// The screen holding the window; a window not shown yet (no handle) gets the primary one.
        /// </summary>
        public static WpfScreen GetScreenFrom(Window window)
        {
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(window);
            Forms.Screen screen = windowInteropHelper.Handle == System.IntPtr.Zero
                ? Forms.Screen.PrimaryScreen
                : Forms.Screen.FromHandle(windowInteropHelper.Handle);
            return new WpfScreen(screen);
        }

        /// <summary>The desktop area of the screen without taskbars, in pixels.</summary>
        public Rect WorkingArea
        {
            get
            {
                System.Drawing.Rectangle r = screen.WorkingArea;
                return new Rect(r.X, r.Y, r.Width, r.Height);
            }
        }
    }
}
