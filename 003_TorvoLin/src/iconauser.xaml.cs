using System.Windows;
using System.Windows.Controls;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per iconauser.xaml
    /// </summary>
    public partial class iconauser : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout; this control has no code of its own.
        /// </summary>
        public iconauser()
        {
            InitializeComponent();
        }
    }
}
