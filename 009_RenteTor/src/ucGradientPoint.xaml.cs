/*
 * Shows a block whose colour fill and selection highlight come from two dependency properties, and
 * which the user can drag sideways inside its parent. Each property's static change callback casts
 * the owner and forwards the new value to an instance method that repaints one named element.
 * Dragging runs through three mouse handlers sharing the start field: button-down captures the
 * mouse, each move shifts the left margin by the pointer's travel, and button-up releases capture.
 * Positions are measured against the parent, which must be a FrameworkElement for the casts to
 * succeed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace RenteTor
{
    /// <summary>
    /// Interaction logic for ucGradientPoint.xaml
    /// </summary>
    public partial class ucGradientPoint : UserControl
    {
        public static DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(ucGradientPoint), new PropertyMetadata(false, OnSelectedChanged));
        public bool IsSelected
        {
            set { SetValue(IsSelectedProperty, value); }
            get { return (bool)GetValue(IsSelectedProperty); }
        }
        private static void OnSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucGradientPoint control = (ucGradientPoint)d;
            bool Selected = (bool)e.NewValue;
            control.OnSelecedChanged(Selected);
        }
        /// <summary>
        /// Resets to dim gray first and switches to red only when selected, so clearing the
        /// selection brings back the default look.
        /// </summary>
        private void OnSelecedChanged(bool Selected)
        {
            bgSelect.Background = Brushes.DimGray;
            if (Selected)
            {
                bgSelect.Background = Brushes.Red;
            }
        }


        public static DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(System.Windows.Media.Color), typeof(ucGradientPoint), new PropertyMetadata(Colors.DimGray, OnColorChanged));
        public System.Windows.Media.Color Color
        {
            set { SetValue(ColorProperty, value); }
            get { return (System.Windows.Media.Color)GetValue(ColorProperty); }
        }
        private static void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucGradientPoint control = (ucGradientPoint)d;
            System.Windows.Media.Color colore = (System.Windows.Media.Color)e.NewValue;
            control.OnColorChanged(colore);
        }
        private void OnColorChanged(System.Windows.Media.Color colore)
        {
            bgColor.Background = new SolidColorBrush(colore);
        }

        public ucGradientPoint()
        {
            InitializeComponent();
        }

        #region ==== Gestione spostamento controllo ====

        System.Windows.Point start;
        System.Windows.Point end;
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Skipped while this control already holds capture, so a repeated press does not reset
            // the drag origin.
            if (Mouse.Captured != this)
            {
                FocusManager.SetFocusedElement(this.Parent, this);
                System.Windows.Input.Keyboard.Focus(this);
                start = e.GetPosition((FrameworkElement)this.Parent);
                Mouse.Capture(this);
            }
        }
        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == this)
            {
                end = e.GetPosition((FrameworkElement)this.Parent);

                // Only Left changes; Top, Right and Bottom are copied unchanged.
                double x = this.Margin.Left + (end.X - start.X);
                if (x < 0)
                {
                    x = 0;
                }
                // Keeps the right edge inside the parent: with a parent 300 wide and a control 20
                // wide, a left margin of 270 plus a 30 move gives 300, which is clamped to 280.
                // This check runs after the zero check, so a parent narrower than the control ends
                // with a negative margin.
                if (x > ((FrameworkElement)this.Parent).ActualWidth - this.ActualWidth)
                {
                    x = ((FrameworkElement)this.Parent).ActualWidth - this.ActualWidth;
                }

                this.Margin = new System.Windows.Thickness(x, this.Margin.Top, this.Margin.Right, this.Margin.Bottom);

                // Moving the origin to the current point makes each move apply only the travel
                // since the last event.
                start = end;
            }
        }
        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Mouse.Captured == this)
            {
                start = e.GetPosition((FrameworkElement)this.Parent);
                Mouse.Capture(null);
            }
        }
        #endregion

    }
}
