/*
 * Code-behind that only loads the control's XAML layout.
 */
namespace TorvoLin.Controlli {
    using System.Windows.Controls;

    public partial class Block : UserControl {
        public Block() {
            InitializeComponent();
        }
    }
}
