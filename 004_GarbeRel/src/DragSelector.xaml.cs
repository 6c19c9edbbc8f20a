using System.Windows;
using System.Windows.Controls;

namespace GarbeRel
{
    /// <summary>
    /// Interaction logic for DragSelector.xaml
    /// </summary>
    public partial class DragSelector : UserControl
    {
        /// <summary>
        /// Only loads DragSelector.xaml, which declares no content.
        /// </summary>
        public DragSelector()
        {
            this.InitializeComponent();
        }
    }
}
