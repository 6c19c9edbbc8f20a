/*
 * Lets the user pick a point, expressed as a fraction from 0 to 1 of the canvas width and height,
 * by moving a marker (mirino) across a canvas. The user can drag the marker, click in the border,
 * scroll the wheel over the coordinate texts, or press repeat buttons. Every input path works out
 * a new marker position on the canvas, divides it by the canvas size, and assigns Center. The
 * Center setter stores the value and calls updatePosition, which places the marker 6 pixels up and
 * left of the point and shows the rounded coordinates. Only dragging raises CenterChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace EffectLibrary
{
    /// <summary>
    /// Interaction logic for pointMap.xaml
    /// </summary>
    public partial class pointMap : UserControl
    {
        /// <summary>
        /// Holds the last pointer position seen during a drag, so each move can be applied as a
        /// delta. A mouse down resets it.
        /// </summary>
        Point startPoint;
        /// <summary>
        /// A minimal read-only wrapper that lets CenterChanged carry the new Point.
        /// </summary>
        public class EventArgs<T> : EventArgs
        {
            private readonly T mValue;

            public EventArgs(T value)
            {
                mValue = value;
            }

            public T Value
            {
                get { return mValue; }
            }
        }

        /// <summary>
        /// Defaults to the middle of the canvas. The callback sends every change, including changes
        /// from bindings, to the instance.
        /// </summary>
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register(
                                "Center", typeof(Point), typeof(pointMap),
                                 new UIPropertyMetadata(new Point(0.5, 0.5),
                                     new PropertyChangedCallback(OnCenterChanged)));

        /// <summary>
        /// Holds comma-separated labels for the two axes, which are read only when the control
        /// loads.
        /// </summary>
        public static readonly DependencyProperty TextAxisProperty = DependencyProperty.Register(
            "TextAxis", typeof(string), typeof(pointMap));

        public pointMap()
        {
            InitializeComponent();
        }
        public event EventHandler<EventArgs<Point>> CenterChanged;

        /// <summary>
        /// WPF calls this only when the effective value changes. When the forwarded setter stores
        /// the same value again, no further callback follows and no loop forms.
        /// </summary>
        private static void OnCenterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            pointMap pp = (pointMap)d;
            Point center = (Point)e.NewValue;
            pp.OnCenterChanged(center);
        }

        private void OnCenterChanged(Point center)
        {
            // Going through the CLR setter makes updatePosition run even when Center changed
            // through a binding or SetValue.
            Center = center;
        }

        private void Ellipse_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capturing the mouse keeps move and up events coming to the ellipse even when the
            // pointer leaves it during a drag.
            Mouse.Capture(sender as Ellipse);

            startPoint = e.GetPosition((sender as Ellipse).Parent as UIElement);
            e.Handled = true;
        }

        public Point Center
        {
            set
            {
                SetValue(CenterProperty, value);
                updatePosition();
            }
            get
            {
                return (Point)GetValue(CenterProperty);
            }
        }

        public string TextAxis
        {
            set
            {
                SetValue(TextAxisProperty, value);
            }
            get
            {
                return (string)GetValue(TextAxisProperty);
            }
        }

        private void Ellipse_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(null);
            e.Handled = true;
        }

        void updatePosition()
        {
            // Center is rounded to two decimals first, so the marker moves in steps of 1% of the
            // canvas. For example, X 0.25 on a 200-pixel canvas gives left = 0.25*200 - 6 = 44.
            Canvas.SetLeft(mirino, Math.Round(Center.X, 2) * cvs.ActualWidth - 6);
            Canvas.SetTop(mirino, Math.Round(Center.Y, 2) * cvs.ActualHeight - 6);

            txtX.Text = Math.Round(Center.X, 2).ToString();
            txtY.Text = Math.Round(Center.Y, 2).ToString();

        }

        private void Ellipse_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Moves count only between a mouse down on this ellipse and the release of capture.
            if (Mouse.Captured != sender as Ellipse)
            {
                return;
            }
            // The new left is the current left plus how far the pointer moved since the last
            // event. For example, a left of 44 and a pointer moving from 50 to 53 gives 47.
            double x = Canvas.GetLeft(sender as Ellipse) - (startPoint.X - e.GetPosition(cvs).X);
            double y = Canvas.GetTop(sender as Ellipse) - (startPoint.Y - e.GetPosition(cvs).Y);
            // startPoint is updated before the bounds check, so a move that gets rejected still
            // counts as consumed and is not added to the next one.
            startPoint = e.GetPosition(cvs);

            // x + 6 is the point the marker marks. Any move that would put that point outside the
            // canvas is dropped and the marker stays where it was.
            if (x + 6 > cvs.ActualWidth || x + 6 < 0 || y + 6 > cvs.ActualHeight || y + 6 < 0)
            {
                return;
            }

            // For example, x = 34 on a 200-pixel canvas gives (34 + 6) / 200 = 0.2.
            Center = new Point((x + 6) / cvs.ActualWidth, (y + 6) / cvs.ActualHeight);


            // Only this drag path raises CenterChanged. Wheel, click and button changes update
            // Center without raising it.
            if (CenterChanged != null)
            {
                CenterChanged(this, new EventArgs<Point>(Center));
            }

            e.Handled = true;


        }

        private void txtX_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Integer division means one standard 120-unit notch moves one pixel, and a delta
            // smaller than 120 in size moves nothing.
            double x = Canvas.GetLeft(mirino) + (e.Delta / 120);

            if (x + 6 > cvs.ActualWidth || x + 6 < 0)
            {
                return;
            }
            e.Handled = true;
            Center = new Point((x + 6) / cvs.ActualWidth, (Canvas.GetTop(mirino) + 6) / cvs.ActualHeight);
        }

        private void txtY_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            double y = Canvas.GetTop(mirino) + (e.Delta / 120);

            if (y + 6 > cvs.ActualWidth || y + 6 < 0)
            {
                return;
            }
            e.Handled = true;
            Center = new Point((Canvas.GetLeft(mirino) + 6) / cvs.ActualWidth,
                (y + 6) / cvs.ActualHeight);
        }

        /// <summary>
        /// A click inside the canvas bounds moves the point straight to the pointer. It also
        /// captures mirino and sets startPoint relative to the canvas, for the mouse events that
        /// follow.
        /// </summary>
        private void Border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            startPoint = e.GetPosition(cvs);

            double x = startPoint.X;
            double y = startPoint.Y;

            if (x > cvs.ActualWidth || x < 0)
            {
                return;
            }

            if (y > cvs.ActualHeight || y < 0)
            {
                return;
            }

            Mouse.Capture(mirino);
            e.Handled = true;

            Center = new Point(x / cvs.ActualWidth, y / cvs.ActualHeight);
        }

        /// <summary>
        /// Moves the marker diagonally by the same wheel step on both axes. If either axis would go
        /// out of range, nothing happens.
        /// </summary>
        private void TextBlock_PreviewMouseWheel_1(object sender, MouseWheelEventArgs e)
        {
            double x = Canvas.GetLeft(mirino) + (e.Delta / 120);

            if (x + 6 > cvs.ActualWidth || x + 6 < 0)
            {
                return;
            }

            double y = Canvas.GetTop(mirino) + (e.Delta / 120);

            if (y + 6 > cvs.ActualWidth || y + 6 < 0)
            {
                return;
            }
            e.Handled = true;
            Center = new Point((x + 6) / cvs.ActualWidth, (y + 6) / cvs.ActualHeight);

        }



        /// <summary>
        /// Starts from the rounded current left and steps one pixel left when the guard allows it.
        /// Center is reassigned in every case, even when the step is refused.
        /// </summary>
        private void RepeatButton_Click(object sender, RoutedEventArgs e)
        {
            double x = Math.Round(Canvas.GetLeft(mirino));

            if (!(x + 5 > cvs.ActualHeight || x + 5 < 0))
            {
                x -= 1;
            }
            e.Handled = true;
            Center = new Point((x + 6) / cvs.ActualWidth, (Canvas.GetTop(mirino) + 6) / cvs.ActualHeight);


        }

        /// <summary>
        /// Same as the handler above, but steps one pixel right.
        /// </summary>
        private void RepeatButton_Click_1(object sender, RoutedEventArgs e)
        {
            double x = Math.Round(Canvas.GetLeft(mirino));

            if (!(x + 7 > cvs.ActualHeight || x + 7 < 0))
            {
                x += 1;
            }
            e.Handled = true;
            Center = new Point((x + 6) / cvs.ActualWidth, (Canvas.GetTop(mirino) + 6) / cvs.ActualHeight);
        }

        /// <summary>
        /// Steps one pixel up; a larger Y means lower on the canvas.
        /// </summary>
        private void RepeatButton_Click_2(object sender, RoutedEventArgs e)
        {
            double y = Math.Round(Canvas.GetTop(mirino));

            if (!(y + 5 > cvs.ActualHeight || y + 5 < 0))
            {
                y -= 1;
            }
            e.Handled = true;

            Center = new Point((Canvas.GetLeft(mirino) + 6) / cvs.ActualWidth, (y + 6) / cvs.ActualHeight);
        }

        /// <summary>
        /// Steps one pixel down.
        /// </summary>
        private void RepeatButton_Click_3(object sender, RoutedEventArgs e)
        {
            double y = Math.Round(Canvas.GetTop(mirino));

            if (!(y + 7 > cvs.ActualHeight || y + 7 < 0))
            {
                y += 1;
            }
            e.Handled = true;

            Center = new Point((Canvas.GetLeft(mirino) + 6) / cvs.ActualWidth, (y + 6) / cvs.ActualHeight);
        }

        /// <summary>
        /// Steps diagonally down and left; each axis is checked on its own, so one axis can move
        /// while the other stays put.
        /// </summary>
        private void RepeatButton_Click_6(object sender, RoutedEventArgs e)
        {
            double y = Math.Round(Canvas.GetTop(mirino));

            if (!(y + 7 > cvs.ActualHeight || y + 7 < 0))
            {
                y += 1;
            }

            double x = Math.Round(Canvas.GetLeft(mirino));

            if (!(x + 5 > cvs.ActualHeight || x + 5 < 0))
            {
                x -= 1;
            }
            e.Handled = true;
            Center = new Point((x + 6) / cvs.ActualWidth, (y + 6) / cvs.ActualHeight);
        }

        /// <summary>
        /// Steps diagonally up and left.
        /// </summary>
        private void RepeatButton_Click_7(object sender, RoutedEventArgs e)
        {
            double y = Math.Round(Canvas.GetTop(mirino));

            if (!(y + 5 > cvs.ActualHeight || y + 5 < 0))
            {
                y -= 1;
            }

            double x = Math.Round(Canvas.GetLeft(mirino));

            if (!(x + 5 > cvs.ActualHeight || x + 5 < 0))
            {
                x -= 1;
            }
            e.Handled = true;
            Center = new Point((x + 6) / cvs.ActualWidth, (y + 6) / cvs.ActualHeight);
        }

        /// <summary>
        /// Steps diagonally up and right.
        /// </summary>
        private void RepeatButton_Click_4(object sender, RoutedEventArgs e)
        {
            double y = Math.Round(Canvas.GetTop(mirino));

            if (!(y + 5 > cvs.ActualHeight || y + 5 < 0))
            {
                y -= 1;
            }

            double x = Math.Round(Canvas.GetLeft(mirino));

            if (!(x + 7 > cvs.ActualHeight || x + 7 < 0))
            {
                x += 1;
            }
            e.Handled = true;
            Center = new Point((x + 6) / cvs.ActualWidth, (y + 6) / cvs.ActualHeight);

        }

        /// <summary>
        /// Steps diagonally down and right.
        /// </summary>
        private void RepeatButton_Click_5(object sender, RoutedEventArgs e)
        {
            double y = Math.Round(Canvas.GetTop(mirino));

            if (!(y + 7 > cvs.ActualHeight || y + 7 < 0))
            {
                y += 1;
            }

            double x = Math.Round(Canvas.GetLeft(mirino));

            if (!(x + 7 > cvs.ActualHeight || x + 7 < 0))
            {
                x += 1;
            }

            Center = new Point((x + 6) / cvs.ActualWidth, (y + 6) / cvs.ActualHeight);
            e.Handled = true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The canvas has its real size by the time the control loads, so this places the
            // marker for the starting Center.
            updatePosition();

            if (TextAxis != null)
            {
                // Only the first two comma-separated parts are used. Extra parts are ignored, and
                // fewer than two leaves both labels as they were.
                if (TextAxis.Split(',').Length >= 2)
                {
                    txtAX.Text = TextAxis.Split(',')[0];
                    txtAY.Text = TextAxis.Split(',')[1];
                }
            }
        }


    }
}
