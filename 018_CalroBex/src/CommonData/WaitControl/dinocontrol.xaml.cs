/*
 * User control with no logic of its own; its constructor only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CommonData.WaitControl
{
    public partial class dinocontrol : UserControl
    {
        public dinocontrol()
        {
            InitializeComponent();
        }
    }
}
