/*
 * Window that previews custom corner rounding. Each slider change rebuilds the corner radii of
 * three nested borders (ext, int1, int2) from the BL, TR and BR sliders. It then masks int1 and
 * the image with a copy of ext's rounded shape.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GarbeRel
{
    /// <summary>
    /// Logica di interazione per RegolaBordo.xaml
    /// </summary>
    public partial class RegolaBordo : Window
    {
        public RegolaBordo()
        {
            InitializeComponent();

        }




        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The top-left radius is fixed at 20 for ext, 0 for int1 and 16 for int2. For example,
            // BL=10, TR=30, BR=5 gives ext (20,30,5,10), int1 (0,30,5,10) and int2 (16,30,5,10).
            double testa = 20;
            double BottomLeft = BL.Value;
            double TopRight = TR.Value;
            double BottomRight = BR.Value;
            ext.CornerRadius = new CornerRadius(testa, TopRight, BottomRight, BottomLeft);
            ext.ClipToBounds = false;
            int1.ClipToBounds = false;
            int2.ClipToBounds = false;
            int1.CornerRadius = new CornerRadius(testa - 20, TopRight, BottomRight, BottomLeft);
            int2.CornerRadius = new CornerRadius(testa - 4, TopRight, BottomRight, BottomLeft);


            // A detached Border copies ext's radius and brush and takes ext's current
            // ActualWidth/ActualHeight. Used as an opacity mask, it leaves int1 and img visible
            // only inside ext's rounded outline.
            Border brd = new Border();
            brd.CornerRadius = ext.CornerRadius;
            brd.BorderBrush = ext.BorderBrush;
            brd.Background = ext.BorderBrush;
            brd.Width = ext.ActualWidth;
            brd.Height = ext.ActualHeight;

            int1.OpacityMask = new VisualBrush { Visual = brd };
            img.OpacityMask = new VisualBrush { Visual = brd };

        }


    }
}
