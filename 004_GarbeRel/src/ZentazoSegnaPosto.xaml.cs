/*
 * Photo placeholder placed on a Canvas, whose content Grid holds three children at fixed indexes:
 * [0] an outer Rectangle, [1] an inner Grid, [2] an inner Rectangle. Position reads and writes the
 * Canvas Left/Top attached properties. ScalaElemento scales size and position, then calls
 * Dimensiona to resize the inner children to match. Angle rotates the content, and
 * LeftTopRightBottom derives the axis-aligned box of the rotated rectangle. The remaining
 * properties only hold effect and frame data, which ClearDataEffect resets, and a left click
 * raises SegnaPostoClick.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Serialization;
using Microsoft.Win32;
using Color = System.Windows.Media.Color;
using FontFamily = System.Windows.Media.FontFamily;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using Size = System.Windows.Size;

namespace GarbeRel
{
    /// <summary>
    /// Interaction logic for ZentazoSegnaPosto.xaml
    /// </summary>
    public partial class ZentazoSegnaPosto : UserControl
    {
        /// <summary>
        /// Same shape as a routed event handler. The mouse handler below raises it with the
        /// original sender and null arguments.
        /// </summary>
        public delegate void ClickHandler(object sender, RoutedEventArgs e);

        public event ClickHandler SegnaPostoClick;

        /// <summary>
        /// Rotation in degrees, shared by the Angle setter and LeftTopRightBottom.
        /// </summary>
        private double _Angle;

        /// <summary>
        /// The three prompt lines are assigned before InitializeComponent, so they already hold
        /// their values while the XAML content is built.
        /// </summary>
        public string FirstText { get; set; }
        public string SecondText { get; set; }

        public string ThirdText { get; set; }

        public ZentazoSegnaPosto()
        {
            FirstText = "Trascina";
            SecondText = "qui le";
            ThirdText = "tue foto";
            InitializeComponent();
        }

        /// <summary>
        /// This overload swaps the drag-and-drop wording for click-to-insert wording.
        /// </summary>
        public ZentazoSegnaPosto(string text)
        {
            FirstText = "Fai click qui";
            SecondText = "per inserire";
            ThirdText = "la tua foto";
            InitializeComponent();
        }

        /// <summary>
        /// Meaningful only inside a Canvas; if Left or Top was never set, the getter returns NaN
        /// for that coordinate.
        /// </summary>
        public Point Position
        {
            get
            {
                return new Point(Canvas.GetLeft(this), Canvas.GetTop(this));
            }

            set
            {

                Canvas.SetLeft(this, value.X);
                Canvas.SetTop(this, value.Y);

            }
        }

        /// <summary>
        /// Scales size and position about the canvas origin, then shifts by OffSet. Example: Width
        /// 100, Height 80 at (10,20) with scale 2 and OffSet (5,5) becomes 200x160 at (25,45).
        /// </summary>
        public void ScalaElemento(double scale, Point OffSet)
        {
            Width *= scale;
            Height *= scale;
            Position = new Point(Position.X * scale + OffSet.X, Position.Y * scale + OffSet.Y);
            Dimensiona();
        }

        public void Dimensiona()
        {
            // The smaller side sets the size: child [1] becomes a square of 80% of it and child
            // [2] a square of 78%. Example: 200x160 gives ipo 160, so [1] is 128x128 and [2] is
            // 124.8x124.8. The casts depend on the child order in the XAML.
            double ipo = Width < Height ? Width : Height;
            ((Grid)((Grid)Content).Children[1]).Width = ipo - (ipo * 20) / 100;
            ((Grid)((Grid)Content).Children[1]).Height = ((Grid)((Grid)Content).Children[1]).Width;
            ((Rectangle)((Grid)Content).Children[2]).Width = ipo - (ipo * 22) / 100;
            ((Rectangle)((Grid)Content).Children[2]).Height = ((Rectangle)((Grid)Content).Children[2]).Width;
        }

        /// <summary>
        /// IsVisible is also false when an ancestor is hidden or the control is not rendered,
        /// unlike Vuoto, which checks only the Visibility value.
        /// </summary>
        public bool IsVisibile()
        {
            return ((Grid)((Grid)Content).Children[1]).IsVisible;
        }

        public void Visualizza(Visibility visibile)
        {
            ((Grid)((Grid)Content).Children[1]).Visibility = visibile;
            ((Rectangle)((Grid)Content).Children[2]).Visibility = visibile;
            // Collapsing also clears the control's Background. Other values show the outer border
            // as well, and Background is not restored here.
            if (visibile == Visibility.Collapsed)
            {
                Background = null;
            }
            else
            {
                ShowExternalBorder(visibile);
            }
        }

        /// <summary>
        /// True while the placeholder graphic (child [1]) is set to Visible.
        /// </summary>
        public bool Vuoto
        {

            get
            {
                return ((Grid)((Grid)Content).Children[1]).Visibility == Visibility.Visible;
            }

        }

        public void ShowExternalBorder(Visibility visibile)
        {
            ((Rectangle)((Grid)Content).Children[0]).Visibility = visibile;
        }

        /// <summary>
        /// Rotates the Content around its centre through a RenderTransform, so Position, Width,
        /// Height and layout stay unchanged.
        /// </summary>
        public double Angle
        {
            get
            {
                return _Angle;
            }

            set
            {
                _Angle = value;

                ((FrameworkElement)Content).RenderTransformOrigin = new Point(0.5, 0.5);
                ((FrameworkElement)Content).RenderTransform = new RotateTransform(_Angle);

            }
        }

        /// <summary>
        /// Without rotation this returns the plain rectangle. Otherwise its four corners are
        /// rotated about the canvas origin (0,0), not the control centre, and the min/max of the
        /// results form the box. Example: (0,0,100,50) at 90° maps the corners to (0,0), (0,100),
        /// (-50,0), (-50,100), giving a 50x100 box at (-50,0).
        /// </summary>
        public Rect LeftTopRightBottom
        {
            get
            {
                Rect _LeftTopRightBottom = new Rect(Position.X, Position.Y, Width, Height);
                if (_Angle != 0)
                {
                    // If anything in the rotation throws, the unrotated rectangle is returned.
                    try
                    {
                        double _Angle1 = _Angle * Math.PI / 180;
                        double c = Math.Cos(_Angle1);
                        double s = Math.Sin(_Angle1);

                        Point leftTop = new Point(_LeftTopRightBottom.Left * c - _LeftTopRightBottom.Top * s,
                                                    _LeftTopRightBottom.Left * s + _LeftTopRightBottom.Top * c);
                        Point rightTop = new Point(_LeftTopRightBottom.Right * c - _LeftTopRightBottom.Top * s,
                                                    _LeftTopRightBottom.Right * s + _LeftTopRightBottom.Top * c);
                        Point leftBottom = new Point(_LeftTopRightBottom.Left * c - _LeftTopRightBottom.Bottom * s,
                                                     _LeftTopRightBottom.Left * s + _LeftTopRightBottom.Bottom * c);
                        Point rightBottom = new Point(_LeftTopRightBottom.Right * c - _LeftTopRightBottom.Bottom * s,
                                                        _LeftTopRightBottom.Right * s + _LeftTopRightBottom.Bottom * c);

                        double l = Math.Min(leftTop.X,
                                            Math.Min(rightTop.X, Math.Min(leftBottom.X, rightBottom.X)));
                        double t = Math.Min(leftTop.Y,
                                            Math.Min(rightTop.Y, Math.Min(leftBottom.Y, rightBottom.Y)));
                        double r = Math.Max(leftTop.X,
                                            Math.Max(rightTop.X, Math.Max(leftBottom.X, rightBottom.X)));
                        double b = Math.Max(leftTop.Y,
                                            Math.Max(rightTop.Y, Math.Max(leftBottom.Y, rightBottom.Y)));
                        _LeftTopRightBottom = new Rect(new Point(l, t), new Point(r, b));
                    }
                    catch (Exception)
                    {
                    }
                }
                return _LeftTopRightBottom;
            }
        }

        /// <summary>
        /// Plain stored value; nothing here applies it to Panel.ZIndex.
        /// </summary>
        public int ZIndex { get; set; }

        public int IdGrafica { get; set; }
        public int IdMaschera { get; set; }
        public string PathCornice { get; set; }
        public string PathMaschera { get; set; }
        public string Forma { get; set; }
        public System.Windows.Media.Effects.Effect MediaEffect { get; set; }
        public string NomeEffect { get; set; }
        public string ColoreBordo { get; set; }
        public System.Windows.Media.Brush BrushBorder { get; set; }
        public Thickness ThicknessBorder { get; set; }
        public Thickness MarginBorder { get; set; }
        public CornerRadius CornerRadiusBorder { get; set; }

        public void SetDataEffect()
        {


        }

        /// <summary>
        /// Setting Angle through its setter also resets the content rotation. MarginBorder and
        /// CornerRadiusBorder are not cleared.
        /// </summary>
        public void ClearDataEffect()
        {
            MediaEffect = null;
            NomeEffect = "";
            ColoreBordo = "";
            BrushBorder = null;
            ThicknessBorder = new Thickness();
            PathMaschera = "";
            Forma = "";
            PathCornice = "";
            IdGrafica = 0;
            IdMaschera = 0;
            Angle = 0;
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handlers receive null event arguments. The mouse event is not marked handled, so it
            // keeps bubbling.
            if (SegnaPostoClick != null) SegnaPostoClick(sender, null);
        }
    }
}
