// Stand-in for ColorPickerControls.Chips.ColorChip of the absent ColorPickerControls assembly:
// a swatch of Color; a click on it lets the user choose another colour (here with the system
// colour dialog), and every change of Color raises ColorChanged.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ColorPicker;

namespace ColorPickerControls.Chips
{
    public class ColorChip : Control
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(ColorChip),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnColorPropertyChanged));

        public event EventHandler<EventArgs<Color>> ColorChanged;

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public ColorChip()
        {
            Background = new SolidColorBrush(Color);
            BorderBrush = Brushes.Gray;
            BorderThickness = new Thickness(1);
            Cursor = Cursors.Hand;
            Template = CreateTemplate();
        }

        private static ControlTemplate CreateTemplate()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            return new ControlTemplate(typeof(ColorChip)) { VisualTree = border };
        }

        private static void OnColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chip = (ColorChip)d;
            var color = (Color)e.NewValue;
            chip.Background = new SolidColorBrush(color);
            if (chip.ColorChanged != null)
            {
                chip.ColorChanged(chip, new EventArgs<Color>(color));
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            using (var dialog = new System.Windows.Forms.ColorDialog())
            {
                dialog.FullOpen = true;
                dialog.Color = System.Drawing.Color.FromArgb(Color.A, Color.R, Color.G, Color.B);
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var c = dialog.Color;
                    Color = Color.FromArgb(Color.A, c.R, c.G, c.B);
                }
            }
            e.Handled = true;
        }
    }
}
