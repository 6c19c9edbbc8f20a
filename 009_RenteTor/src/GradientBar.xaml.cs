/*
 * Lets the user build a linear gradient by placing colored stop controls along a bar, and turns
 * those stops into a LinearGradientBrush. Clicking the bar adds a stop, pressing on a stop selects
 * it, and Delete removes the selected one. The color control and the RGB sliders recolor the
 * selected stop. Every change ends in AggiornaBrush, which sorts the stops by left margin,
 * converts margins to offsets, paints the bar, stores the brush in SelectedBrush and raises
 * OnBrushChanged. SelectedGradientPoint is the state these handlers share, and the color handlers
 * call AddVoidPoint first when it is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace RenteTor
{
    public partial class GradientBar : UserControl
    {
        /// <summary>
        /// Raised by AggiornaBrush with each newly built brush, after that brush has been assigned
        /// to SelectedBrush.
        /// </summary>
        public delegate void BrushChangedDelegate(Brush Result);
        public event BrushChangedDelegate OnBrushChanged;
        
        /// <summary>
        /// Holds the last brush built by AggiornaBrush; it has no change callback, so setting it
        /// from outside changes neither the stops nor the bar.
        /// </summary>
        public static DependencyProperty SelectedBrushProperty = DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(GradientBar), new PropertyMetadata(null));
        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }

        /// <summary>
        /// Forwarded to ucColorControl when it changes; as with any dependency property default,
        /// the initial true does not invoke the callback, so the child keeps its own value until
        /// this property is set to something different.
        /// </summary>
        public static DependencyProperty IsColorBrushProperty = DependencyProperty.Register("IsColorBrush", typeof(bool), typeof(GradientBar), new PropertyMetadata(true, OnIsColorBrushChanged));
        public bool IsColorBrush
        {
            get { return (bool)GetValue(IsColorBrushProperty); }
            set { SetValue(IsColorBrushProperty, value); }
        }

        /// <summary>
        /// Demo mode shows a fixed black-to-translucent sample with hit testing off; the default
        /// true does not run OnIsDemoChanged, so the sample stops appear only once the value
        /// actually changes.
        /// </summary>
        public static DependencyProperty IsDemoProperty = DependencyProperty.Register("IsDemo", typeof(bool), typeof(GradientBar), new PropertyMetadata(true,OnIsDemoChanged));
        public bool IsDemo
        {
            get { return (bool)GetValue(IsDemoProperty); }
            set { SetValue(IsDemoProperty, value); }
        }

        /// <summary>
        /// Passed as the angle in degrees to the LinearGradientBrush constructor, so changing it
        /// rebuilds the brush with the same stops.
        /// </summary>
        public static DependencyProperty AngleProperty = DependencyProperty.Register("Angle", typeof(double), typeof(GradientBar), new PropertyMetadata(0.0, OnAngleChanged));
        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        public GradientBar()
        {
            InitializeComponent();
        }

        private static void OnIsColorBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GradientBar gradientBar = (GradientBar)d;
            bool isColorBrush = (bool)e.NewValue;
            gradientBar.OnIsColorBrushChanged(isColorBrush);
        }
        private void OnIsColorBrushChanged(bool isColorBrush)
        {
            ucColorControl.IsColorBrush = isColorBrush;
        }

        private static void OnIsDemoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GradientBar gradientBar = (GradientBar)d;
            bool isDemo = (bool)e.NewValue;
            gradientBar.OnIsDemoChanged(isDemo);
        }
        private void OnIsDemoChanged(bool isDemo)
        {
            // AddVoidPoint guarantees a black stop at 0 (or reselects the first child), then a
            // translucent black stop goes at the bar's current ActualWidth, which is 0 if the bar
            // has not been laid out yet.
            if (isDemo)
            {
                IsHitTestVisible = false;
                AddVoidPoint();
                AddPoint(Color.FromArgb(100, 0, 0, 0), brdBarGradient.ActualWidth);
            }
            else
            {
                IsHitTestVisible = true;
                // Leaving demo mode removes every stop and clears the selection.
                gradientPointCollection.Children.Clear();
                SelectedGradientPoint = null;
            }
        }

        private static void OnAngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GradientBar gradientBar = (GradientBar)d;
            double angle = (double)e.NewValue;
            gradientBar.OnAngleChanged(angle);
        }
        private void OnAngleChanged(double angle)
        {
            AggiornaBrush();
        }

        /// <summary>
        /// Adds the same two stops as demo mode, but at a caller-given width; an unlaid-out panel
        /// reports ActualWidth 0, so it is arranged at that width and a height of 20 first to give
        /// the offset and percentage math a real width. The second stop sits at width minus 16, so
        /// width 216 puts it at margin 200.
        /// </summary>
        public void AddTwoPointMask(double width)
        {
            if (gradientPointCollection.ActualWidth == 0)
            {
                gradientPointCollection.Arrange(new Rect(0, 0, width, 20));
            }
            AddVoidPoint();
            AddPoint(Color.FromArgb(100, 0, 0, 0), width-16);
        }

        /// <summary>
        /// A stop's position lives only in its left margin, and every offset and percentage is
        /// derived from Margin.Left. The new stop becomes the only selected one, its color and
        /// position are pushed to ucColorControl and txtCoord, and the brush is rebuilt.
        /// </summary>
        public void AddPoint(Color colore, double offset)
        {
            ucGradientPoint gradientPoint = new ucGradientPoint()
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                Color = colore,
                Margin = new Thickness(offset, 0, 0, 0)
            };
            // Each stop is hooked so that mouse movement over it refreshes the brush and the
            // percentage readout.
            gradientPoint.MouseMove += gp_MouseMove;
            gradientPointCollection.Children.Add(gradientPoint);
            SelectedGradientPoint = gradientPoint;
            deselezionatutto();
            gradientPoint.IsSelected = true;
            AggiornaColoreSelezionato();
        }
        private void gp_MouseMove(object sender, MouseEventArgs e)
        {
            AggiornaBrush();
            // Percentage is margin over panel width minus the stop's full width: margin 100 in a
            // 216-wide panel with 16-wide stops gives 100/200, shown as 50 percent.
            txtCoord.Text = (SelectedGradientPoint.Margin.Left / (gradientPointCollection.ActualWidth - SelectedGradientPoint.ActualWidth)).ToString("P0");
        }
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Keyboard focus moves into the stop panel on every release, including releases over
            // an existing stop.
            System.Windows.Input.FocusManager.SetFocusedElement(gradientPointCollection, gradientPointCollection);
            System.Windows.Input.Keyboard.Focus(gradientPointCollection);
            // Releases over an existing stop end here, so clicking a stop never adds another.
            if (e.Source is ucGradientPoint)
            {
                return;
            }
            // The new stop goes at the click's X within the bar and copies the selected stop's
            // color, or black when nothing is selected.
            AddPoint(SelectedGradientPoint == null ? Colors.Black : SelectedGradientPoint.Color, e.GetPosition(brdBarGradient).X);
            AggiornaBrush();
        }


        private void deselezionatutto()
        {
            foreach (var item in gradientPointCollection.Children)
            {
                if (item is ucGradientPoint)
                {
                    ((ucGradientPoint)item).IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Layout is forced first so ActualWidth values are current. Each offset is margin divided
        /// by panel width minus half the stop's width: margin 100, panel 216 and stop 16 give
        /// 100/208, about 0.48. The same brush object is painted on the bar, stored in
        /// SelectedBrush and passed to OnBrushChanged.
        /// </summary>
        private void AggiornaBrush()
        {
            var gradientsList = new List<ucGradientPoint>();
            this.InvalidateMeasure();
            this.InvalidateArrange();
            this.UpdateLayout();
            foreach (var gp in gradientPointCollection.Children)
            {
                if (gp is ucGradientPoint)
                {
                    gradientsList.Add((ucGradientPoint)gp);
                }
            }

            // Sorting makes the stop collection ascend by position regardless of the order in
            // which stops were added.
            gradientsList = gradientsList.OrderBy(x => x.Margin.Left).ToList();

            var gradCol = new GradientStopCollection();

            foreach (var gp in gradientsList)
            {
                gradCol.Add(new GradientStop(gp.Color, gp.Margin.Left / (gradientPointCollection.ActualWidth - (gp.ActualWidth / 2))));
            }
            var lgb = new LinearGradientBrush(gradCol, Angle);
            brdBarGradient.Background = lgb;
            SelectedBrush = lgb;
            if (lgb.GradientStops == null)
            {
                return;
            }
            // With no stops, a black stop at 0 is added to the brush already assigned above, so
            // the bar and SelectedBrush become solid black.
            if (lgb.GradientStops.Count == 0)
            {
                lgb.GradientStops.Add(new GradientStop(Colors.Black, 0));
            }
            if (OnBrushChanged != null)
            {
                OnBrushChanged(lgb);
            }
        }

        /// <summary>
        /// The stop that color edits, Delete and the percentage readout act on; it is null at
        /// start, after leaving demo mode, and after deleting the last stop.
        /// </summary>
        private ucGradientPoint SelectedGradientPoint { get; set; }

        /// <summary>
        /// An empty panel gets a black stop at 0; otherwise the first child in panel order, not the
        /// leftmost by margin, becomes selected, and it is left as the only selected stop.
        /// </summary>
        private void AddVoidPoint()
        {
            if (gradientPointCollection.Children.Count == 0)
            {
                AddPoint(Colors.Black, 0);
            }
            else
            {
                SelectedGradientPoint = (ucGradientPoint)gradientPointCollection.Children[0];
            }
            deselezionatutto();
            SelectedGradientPoint.IsSelected = true;
        }

        /// <summary>
        /// A press on a stop makes it the only selected stop and reloads its color and position
        /// into the editors.
        /// </summary>
        private void gradientPointCollection_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is ucGradientPoint)
            {
                deselezionatutto();
                SelectedGradientPoint = (ucGradientPoint)e.Source;
                SelectedGradientPoint.IsSelected = true;
                AggiornaTutto();
            }
        }

        /// <summary>
        /// Copies the selected stop's position and color into txtCoord and ucColorControl, then
        /// rebuilds the brush; SelectedGradientPoint must be set before calling.
        /// </summary>
        private void AggiornaColoreSelezionato(bool slider = true)
        {
            txtCoord.Text = (SelectedGradientPoint.Margin.Left / (gradientPointCollection.ActualWidth - SelectedGradientPoint.ActualWidth)).ToString("P0");
            ucColorControl.SelectedColor = SelectedGradientPoint.Color;
            ucColorControl.AggiornaValori();
            AggiornaBrush();
        }
        private void AggiornaTutto(bool slider = true)
        {
            AggiornaColoreSelezionato(slider);
        }

        /// <summary>
        /// Shared by the three sliders: each slider's Tag picks the channel to replace, while alpha
        /// and the other channels are kept. The cast to byte truncates, so 128.7 becomes 128.
        /// </summary>
        private void sRed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (SelectedGradientPoint == null)
            {
                AddVoidPoint();
            }
            byte r = SelectedGradientPoint.Color.R;
            byte g = SelectedGradientPoint.Color.G;
            byte b = SelectedGradientPoint.Color.B;

            if (((FrameworkElement)sender).Tag.ToString() == "R")
            {
                r = (byte)e.NewValue;
            }
            if (((FrameworkElement)sender).Tag.ToString() == "G")
            {
                g = (byte)e.NewValue;
            }
            if (((FrameworkElement)sender).Tag.ToString() == "B")
            {
                b = (byte)e.NewValue;
            }
            SelectedGradientPoint.Color = Color.FromArgb(SelectedGradientPoint.Color.A, r, g, b);
            AggiornaTutto(false);
        }

        private void gradientPointCollection_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete or Cancel removes the selected stop and moves the selection to a neighbor.
            if (e.Key == Key.Cancel || e.Key == Key.Delete)
            {
                if (gradientPointCollection.Children.Count == 0)
                {
                    SelectedGradientPoint = null;
                    return;
                }
                var gradientsList = new List<ucGradientPoint>();

                foreach (var gp in gradientPointCollection.Children)
                {
                    if (gp is ucGradientPoint)
                    {
                        gradientsList.Add((ucGradientPoint)gp);
                    }
                }


                // The list is sorted before removal, so it still holds the removed stop and its
                // index locates the neighbors.
                gradientsList = gradientsList.OrderBy(x => x.Margin.Left).ToList();

                gradientPointCollection.Children.Remove(SelectedGradientPoint);
                if (gradientsList.Count > 1)
                {
                    // With stops at margins 0, 50 and 120, deleting the one at 50 (index 1)
                    // selects the one at 0, while deleting the one at 0 selects the one at 50.
                    // With no selection, IndexOf gives -1 and index 0 is chosen.
                    SelectedGradientPoint = (gradientsList[gradientsList.IndexOf(SelectedGradientPoint) > 0 ? gradientsList.IndexOf(SelectedGradientPoint) - 1 : gradientsList.IndexOf(SelectedGradientPoint) + 1]);
                }
                else
                {
                    // With a single stop, nothing remains to select, so the selection is cleared
                    // and only the brush is refreshed.
                    SelectedGradientPoint = null;
                    AggiornaBrush();
                    return;
                }
                AggiornaColoreSelezionato();
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return moves focus to the next element, and the key is marked handled so it goes no
            // further.
            if (e.Key == Key.Return)
            {
                var moveFocus = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement elementWithFocus = Keyboard.FocusedElement as UIElement;
                if (elementWithFocus != null)
                {
                    // Move to next control
                    elementWithFocus.MoveFocus(moveFocus);
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// The picked color, alpha included, replaces the selected stop's color; if no stop is
        /// selected, one is created or reselected first.
        /// </summary>
        private void ucColorControl_SelectedColorChanged(object sender, Color colore)
        {
            if (SelectedGradientPoint == null)
            {
                AddVoidPoint();
            }
            SelectedGradientPoint.Color = colore;
            AggiornaTutto(false);
        }
    }
}
