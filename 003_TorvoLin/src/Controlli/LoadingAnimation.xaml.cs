namespace TorvoLin.Controlli {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    public partial class LoadingAnimation : UserControl {
        /// <summary>
        /// Spinner whose rotation starts in XAML on Loaded.
        /// </summary>
        public LoadingAnimation() {
            InitializeComponent();
        }
    }
}
