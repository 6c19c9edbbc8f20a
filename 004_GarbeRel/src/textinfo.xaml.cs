using System.Windows;
using System.Windows.Controls;

namespace GarbeRel
{
    /// <summary>
    /// Logica di interazione per textinfo.xaml
    /// </summary>
    public partial class textinfo : UserControl
    {
        /// <summary>
        /// Empty panel whose XAML holds only an empty Grid.
        /// </summary>
        public textinfo()
        {
            InitializeComponent();
        }
    }
}
