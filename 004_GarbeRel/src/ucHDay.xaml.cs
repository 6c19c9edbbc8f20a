using System.Windows.Controls;

namespace GarbeRel
{
    /// <summary>
    /// Day cell of the horizontal month strip; its DataContext is the Day it shows.
    /// </summary>
    public partial class ucHDay : UserControl
    {
        public ucHDay()
        {
            InitializeComponent();
        }
    }
}
