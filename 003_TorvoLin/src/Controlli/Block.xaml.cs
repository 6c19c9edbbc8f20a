namespace TorvoLin.Controlli {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    public partial class Block : UserControl {
        /// <summary>
        /// Plain grey rounded bar; the loading spinner is made of these.
        /// </summary>
        public Block() {
            InitializeComponent();
        }
    }
}
