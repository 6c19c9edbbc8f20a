/*
 * A tool window opened through ShowBorderControl. Each border change from ucBorderControl puts
 * that thickness and colour, with square corners, on every element selected in the manager, then
 * marks the manager as modified. An owner gets only one such window at a time.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using GarbeRel;
using TorvoLin.MyUserControl;

namespace TorvoLin
{
    /// <summary>
    /// Tool window of the book composer that puts a border (thickness and colour from
    /// ucBorderControl) on the selected elements of the page; one per owner.
    /// </summary>
    public class wbordercontrol : Window
    {
        private ElementManager Manager;

        public wbordercontrol()
        {
            Title = "Bordo";
            Width = 320;
            SizeToContent = SizeToContent.Height;
            WindowStyle = WindowStyle.ToolWindow;
            ShowInTaskbar = false;
            ucBorderControl control = new ucBorderControl();
            control.BorderPropertyChanged += Control_BorderPropertyChanged;
            Content = control;
        }

        private void Control_BorderPropertyChanged(object sender, BorderProperty property)
        {
            // If the window was created without ShowBorderControl, Manager is null and changes are
            // ignored.
            if (Manager == null)
                return;
            // The selection is copied first, so the loop runs over a fixed list.
            foreach (ZentazoElement element in Manager.SelectedElement.ToList())
            {
                element.CreaBordo(property.Spessore, new CornerRadius(0), new SolidColorBrush(property.Colore));
                // Modified becomes true only when at least one element was selected.
                Manager.Modified = true;
            }
        }

        public static void ShowBorderControl(Window Owner, ElementManager Manager)
        {
            // When the owner already has one, nothing happens and the existing window is not
            // brought forward.
            if (Owner.OwnedWindows.OfType<wbordercontrol>().Count() > 0)
                return;
            wbordercontrol w = new wbordercontrol();
            w.Manager = Manager;
            w.Owner = Owner;
            // The window goes near the owner's right edge. For example, Left 100, ActualWidth 1200
            // and Width 320 give 100 + 1200 − 370 = 930.
            w.Left = Owner.Left + Owner.ActualWidth - (w.Width + 50);
            w.Top = Owner.Top + 100;
            w.Show();
        }
    }
}
