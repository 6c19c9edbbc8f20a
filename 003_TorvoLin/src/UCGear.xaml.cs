using System.Windows;
using System.Windows.Controls;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per UCGear.xaml
    /// </summary>
    public partial class UCGear : UserControl
    {
        /// <summary>
        /// Holds an empty Grid; it has no behaviour of its own.
        /// </summary>
        public UCGear()
        {
            InitializeComponent();
        }
    }
}
