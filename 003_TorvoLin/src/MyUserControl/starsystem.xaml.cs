/*
 * Exposes a Percent dependency property, default 0.0, which rakingautocomposizione sets as each
 * star's fill fraction. The code here does nothing else with the value, so any display of it comes
 * from the control's markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin.MyUserControl
{   
    public partial class starsystem : UserControl
    {
        public starsystem()
        {
            InitializeComponent();           
        }

        public static DependencyProperty PercentProperty = DependencyProperty.Register("Percent", typeof(double), typeof(starsystem), new PropertyMetadata(0.0));
        public double Percent
        {
            get { return (double)GetValue(PercentProperty); }
            set { SetValue(PercentProperty, value); }
        }
    }
}
