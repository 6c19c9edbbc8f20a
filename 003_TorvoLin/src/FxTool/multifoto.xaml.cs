/*
 * Window that builds its XAML content and then asks the contained control to load effects. The
 * parameterless constructor passes true.
 */
using System.Windows;

namespace FxTool
{
    /// <summary>
    /// Logica di interazione per MultiFoto.xaml
    /// </summary>
    public partial class MultiFoto : System.Windows.Window
    {
        public MultiFoto()
            : this(true)
        {
        }

        public MultiFoto(bool all)
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates MultiFotoControl.
            MultiFotoControl.LoadEffetti(all);
        }
    }
}
