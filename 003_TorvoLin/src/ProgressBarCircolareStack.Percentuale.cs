using System.Windows;

namespace TorvoLin
{
    /// <summary>
    /// PercentualeVisibili, set by the project list (listaprogetti.xaml): shows or hides the
    /// percentage in the middle of the circle.
    /// </summary>
    public partial class ProgressBarCircolareStack
    {
        public static DependencyProperty PercentualeVisibiliProperty = DependencyProperty.Register("PercentualeVisibili", typeof(bool), typeof(ProgressBarCircolareStack), new PropertyMetadata(true, (d, e) => ((ProgressBarCircolareStack)d).tcompleted.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public bool PercentualeVisibili
        {
            get { return (bool)GetValue(PercentualeVisibiliProperty); }
            set { SetValue(PercentualeVisibiliProperty, value); }
        }
    }
}
