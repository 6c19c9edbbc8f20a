/*
 * A rectangle control that places and sizes itself on its parent Canvas according to a layout
 * value, and hides itself for layout B. Each assignment to Layout recomputes visibility, position
 * and size from the Canvas's current actual size.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin.GraficheElement
{
    /// <summary>
    /// Interaction logic for RectLayout.xaml
    /// </summary>
    public partial class RectSfondo : UserControl
    {
        public CommonData.GraficheLayout Layout {
            get { return _Layout; }
            set { 
                _Layout = value; 
                // Layout B collapses the control and any other value shows it, but position and
                // size are still recomputed in both cases.
                if (_Layout == CommonData.GraficheLayout.B)
                    this.Visibility = Visibility.Collapsed;
                else
                    this.Visibility = Visibility.Visible;
                System.Double ActualLeft = 0, ActualTop = 0, CanvasWidth = 0, CanvasHeight = 0;
                // Sizes come from the parent Canvas's ActualWidth and ActualHeight, so with no
                // Canvas parent, or before layout has run, width and height end up 0.
                if (this.Parent != null && this.Parent is Canvas)
                {
                    CanvasWidth = ((Canvas)this.Parent).ActualWidth;
                    CanvasHeight = ((Canvas)this.Parent).ActualHeight;
                }
                // PD takes the right half and PN the left half; every other value covers the whole
                // Canvas from the top-left corner. For example, an 800x600 Canvas with PD gives
                // Left 400, Width 400 and Height 600.
                switch (_Layout)
                {
                    case CommonData.GraficheLayout.PD:
                        CanvasWidth /= 2;
                        ActualLeft = CanvasWidth;
                        break;
                    case CommonData.GraficheLayout.PN:
                        CanvasWidth /= 2;
                        break;
                }
                Canvas.SetLeft(this, ActualLeft);
                Canvas.SetTop(this, ActualTop);
                Width = CanvasWidth;
                Height = CanvasHeight;
            }
        }
        private CommonData.GraficheLayout _Layout;

        public RectSfondo()
        {
            InitializeComponent();
        }
    }
}
