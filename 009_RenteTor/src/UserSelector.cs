/*
 * Defines a generic event-args wrapper and a color selector control. The control stores its color
 * in the SelectedColor dependency property. Each change to that property paints brdBrush with the
 * new color. A child's ColorChanged event feeds the property, and that assignment runs the same
 * change path.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;

namespace RenteTor
{
    /// <summary>
    /// Carries a single read-only value of type T, fixed at construction.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        private readonly T mValue;
        public EventArgs(T value) { mValue = value; }
        public T Value { get { return mValue; } }
    }

    /// <summary>
    /// Interaction logic for ColorSelector.xaml
    /// </summary>
    public partial class ColorSelector : UserControl
    {
        public ColorSelector()
        {
            this.InitializeComponent();
        }

        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        /// <summary>
        /// The default value, White, is applied without invoking OnColorChanged, so brdBrush is
        /// painted only after SelectedColor first changes.
        /// </summary>
        public static DependencyProperty SelectedColorProperty=DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorSelector), new PropertyMetadata(Colors.White,new PropertyChangedCallback(OnColorChanged)));
        /// <summary>
        /// The static callback required by the property system casts the sender back to the control
        /// and forwards the new color to the instance method.
        /// </summary>
        private static void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorSelector ctrl = (ColorSelector)d;
            Color color = (Color)e.NewValue;
            ctrl.OnColorChanged(color);
        }

        private void OnColorChanged(Color color)
        {
            this.brdBrush.Background = new SolidColorBrush(color);
        }

        /// <summary>
        /// Assigning SelectedColor triggers OnColorChanged, which keeps brdBrush in step with
        /// colors picked in the child control.
        /// </summary>
        private void ColorControl_ColorChanged(object sender, EventArgs<Color> e)
        {
            this.SelectedColor = e.Value;
        }
    }
}
