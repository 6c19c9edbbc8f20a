using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Popup whose window is not topmost: once open it is moved out of the topmost band, so it
    /// stays above its own window but no longer above other programs.
    /// </summary>
    public class PopupNonTopmost : Popup
    {
        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOACTIVATE = 0x0010;

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        protected override void OnOpened(EventArgs e)
        {
            if (Child != null)
            {
                HwndSource source = PresentationSource.FromVisual(Child) as HwndSource;
                if (source != null)
                    SetWindowPos(source.Handle, HWND_NOTOPMOST, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE);
            }
            base.OnOpened(e);
        }
    }
}
