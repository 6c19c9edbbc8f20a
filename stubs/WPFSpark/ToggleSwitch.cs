// Stand-in for WPFSpark.ToggleSwitch of the absent WPFSpark assembly: an on/off toggle button
// showing "ON" or "OFF" by its state.
using System.Windows;
using System.Windows.Controls.Primitives;

namespace WPFSpark
{
    public class ToggleSwitch : ToggleButton
    {
        public ToggleSwitch()
        {
            Content = "OFF";
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            Content = "ON";
            base.OnChecked(e);
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            Content = "OFF";
            base.OnUnchecked(e);
        }
    }
}
