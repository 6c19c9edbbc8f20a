using System.Windows;
using System.Windows.Controls;

namespace TorvoLin.Manager
{
    /// <summary>
    /// Logica di interazione per wimagefailed.xaml
    /// </summary>
    public partial class wimagefailed : Window
    {
        public wimagefailed()
        {
            InitializeComponent();
        }
    }
}
