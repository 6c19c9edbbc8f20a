/*
 * Shows one page of a book spread by cropping a source image to its left or right half. The page
 * direction decides both the half and which of four overlay children of the root grid is visible.
 * WidthImage and HeightImage must be set, and PageDirection chosen, before PathImage is assigned,
 * because the crop rectangle is computed at assignment time from those values.
 */
using System.Windows;
using System.Windows.Controls;
using ImageUtility;
using System.Windows.Markup;

namespace TorvoLin.Store2
{
    /// <summary>
    /// Interaction logic for BookPage.xaml
    /// </summary>
	public partial class BookPage : UserControl, IComponentConnector
	{
        public enum BookPageType
        {
            None = 0,
            CopLeft,
            CopRight,
            Left,
            Right
        }
        BookPageType _PageDirection;

        public BookPage()
        {
            this.InitializeComponent();
        }

        public string PathImage
        {
            set
            {
                // With WidthImage 800 and HeightImage 600, the left half is (0,0,400,600) and
                // Right or CopRight take (400,0,400,600). Integer division truncates, so a width
                // of 801 still gives 400-pixel halves.
                var rect = new Int32Rect(0, 0, (int)WidthImage/2, (int)HeightImage);
                if (PageDirection == BookPageType.Right || PageDirection == BookPageType.CopRight)
                {
                    rect = new Int32Rect((int)WidthImage / 2, 0, (int)WidthImage / 2, (int)HeightImage);
                }
                ((Image)((((Border)((Grid)Content).Children[0]).Child)))
                            .Source = ImageUtility.ImageManipulation.ImageFromString(value, rect);
            }
        }

        public double WidthImage
        {
            get;
            set;
        }
        public double HeightImage
        {
            get;
            set;
        }

        public double OffsetXImage
        {
            set
            {
                var im = ((Image)((((Border)((Grid)Content).Children[0]).Child)));
                // Applies the same left offset to both the control itself and its image.
                Margin = im.Margin = new Thickness(value, 0, 0, 0);
            }
        }

        public BookPageType PageDirection
        {
            get
            {
                return _PageDirection;
            }
            // Hides the four overlays first, so at most one is shown. Left shows child 1, Right
            // child 2, CopLeft child 4 and CopRight child 3, while None leaves all of them hidden.
            set
            {
                ((Grid)Content).Children[1].Visibility = System.Windows.Visibility.Hidden;
                ((Grid)Content).Children[2].Visibility = System.Windows.Visibility.Hidden;
                ((Grid)Content).Children[3].Visibility = System.Windows.Visibility.Hidden;
                ((Grid)Content).Children[4].Visibility = System.Windows.Visibility.Hidden;
                _PageDirection = value;
                if (value == BookPageType.Left)
                {
                    ((Grid)Content).Children[1].Visibility = System.Windows.Visibility.Visible;
                }
                if (value == BookPageType.Right)
                {
                    ((Grid)Content).Children[2].Visibility = System.Windows.Visibility.Visible;
                }
                if (value == BookPageType.CopLeft)
                {
                    ((Grid)Content).Children[4].Visibility = System.Windows.Visibility.Visible;
                }
                if (value == BookPageType.CopRight)
                {
                    ((Grid)Content).Children[3].Visibility = System.Windows.Visibility.Visible;
                }
            }
        }
	}
}
