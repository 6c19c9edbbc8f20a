/*
 * Code-behind that only loads the control's XAML layout.
 */
namespace TorvoLin.Controlli {
    using System.Windows.Controls;

    public partial class LoadingAnimation : UserControl {
        public LoadingAnimation() {
            InitializeComponent();
        }
    }
}
