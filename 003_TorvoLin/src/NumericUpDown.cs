/*
 * A spin box built in code: a text box and two repeat buttons in a DockPanel. Value is a two-way
 * dependency property held between Minimum and Maximum by CoerceValue. The buttons add or subtract
 * Increment, and typed text is read on Enter or when the box loses focus. Each change of Value
 * rewrites the box text and raises the bubbling ValueChanged event.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Number box with up and down buttons. Value stays between Minimum and Maximum and moves by
    /// Increment; every change raises the routed ValueChanged event.
    /// </summary>
    public class NumericUpDown : UserControl
    {
        /// <summary>
        /// With the defaults, a Value of 1200 is coerced to 999 and a Value of 0.5 is coerced to 1.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(NumericUpDown), new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(NumericUpDown), new PropertyMetadata(1d));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double), typeof(NumericUpDown), new PropertyMetadata(999d));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            "Increment", typeof(double), typeof(NumericUpDown), new PropertyMetadata(1d));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NumericUpDown));

        /// <summary>
        /// OnValueChanged fills this box from Value, and ReadText reads it back; typing alone does
        /// not change Value.
        /// </summary>
        private readonly TextBox txtValue = new TextBox { MinWidth = 40, VerticalContentAlignment = VerticalAlignment.Center };

        public NumericUpDown()
        {
            var up = new RepeatButton { Content = "+", Width = 20 };
            var down = new RepeatButton { Content = "-", Width = 20 };
            // These clicks go through the setter, so coercion stops them at the bounds: at 999,
            // "+" keeps 999 and raises no event.
            up.Click += (s, e) => Value += Increment;
            down.Click += (s, e) => Value -= Increment;
            txtValue.LostFocus += (s, e) => ReadText();
            txtValue.KeyDown += (s, e) => { if (e.Key == System.Windows.Input.Key.Return) ReadText(); };
            var panel = new DockPanel();
            // Up is added first, so it sits at the far right with down to its left; the text box
            // is the last child and fills the rest.
            DockPanel.SetDock(up, Dock.Right);
            DockPanel.SetDock(down, Dock.Right);
            panel.Children.Add(up);
            panel.Children.Add(down);
            panel.Children.Add(txtValue);
            Content = panel;
            // The default 1 never triggers OnValueChanged, so the first text is written here.
            txtValue.Text = Value.ToString(CultureInfo.CurrentCulture);
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double Increment
        {
            get { return (double)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        public event RoutedEventHandler ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        // Text that is not a number puts the current value back in the box.
        private void ReadText()
        {
            double v;
            // Parsing follows the current culture: where the decimal separator is a comma, "2,5"
            // reads as 2.5.
            if (double.TryParse(txtValue.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out v))
                Value = v;
            // The text is rewritten after a good parse too. If coercion leaves Value unchanged, no
            // callback runs; for example, typing 5000 when Value is already at Maximum 999.
            txtValue.Text = Value.ToString(CultureInfo.CurrentCulture);
        }

        private static object CoerceValue(DependencyObject d, object value)
        {
            var n = (NumericUpDown)d;
            // If Minimum exceeds Maximum, Minimum wins because it is applied last.
            return Math.Max(n.Minimum, Math.Min(n.Maximum, (double)value));
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var n = (NumericUpDown)d;
            n.txtValue.Text = ((double)e.NewValue).ToString(CultureInfo.CurrentCulture);
            n.RaiseEvent(new RoutedEventArgs(ValueChangedEvent, n));
        }
    }
}
