using System.Windows.Controls;

namespace GarbeRel
{
    /// <summary>
    /// Day cell of the vertical month column; its DataContext is the Day it shows.
    /// </summary>
    public partial class ucVDay : UserControl
    {
        public ucVDay()
        {
            InitializeComponent();
        }
    }
}
