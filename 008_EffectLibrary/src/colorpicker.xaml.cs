/*
 * Keeps a color value, its SolidColorBrush and the chip rect in step, and shows the color as text
 * in txt. Setting SelectedColor replaces Brush through its property callback, and setting Brush
 * writes its color back to SelectedColor and rect. That second write stops there, because the
 * dependency property system skips change callbacks when the new value equals the old one. Chip
 * events are ignored until the control is loaded; after that they update SelectedColor and txt,
 * and only the rect handler raises ColorChanged. The property callbacks never touch txt.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EffectLibrary
{
    /// <summary>
    /// A control showing a color chip together with the selected color's value.
    /// </summary>
    public partial class colorpicker
    {
        #region Public Properties
        public colorpicker()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Gets the current color associated with this ColorPicker.
        /// </summary>
        public Color SelectedColor
        {
            get
            {
                return (Color)GetValue(SelectedColorProperty);
            }
            set
            {

                SetValue(SelectedColorProperty, value);
            }
        }

        /// <summary>
        /// The dependency property for SelectedColor. 
        /// </summary>
        public static DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(colorpicker), new PropertyMetadata(Colors.White, OnColorChanged));

        /// <summary>
        /// The default is null and the White default of SelectedColor runs no callback, so Brush
        /// stays null until SelectedColor or Brush is first assigned.
        /// </summary>
        public SolidColorBrush Brush
        {
            get
            {
                return (SolidColorBrush)GetValue(BrushProperty);
            }
            set
            {
                SetValue(BrushProperty, value);
            }
        }

        private static void OnBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uctrl = (colorpicker)d;
            // This expects a SolidColorBrush that is not null, because the next lines read its
            // Color.
            var sbrush = (SolidColorBrush)e.NewValue;
            // Writing the same color back leaves SelectedColor unchanged, so OnColorChanged does
            // not run again and the two properties do not call each other endlessly.
            uctrl.SelectedColor = sbrush.Color;
            uctrl.rect.Color = sbrush.Color;
        }

        /// <summary>
        /// The dependency property for Brush. 
        /// </summary>
        public static DependencyProperty BrushProperty = DependencyProperty.Register("Brush", typeof(SolidColorBrush), typeof(colorpicker), new PropertyMetadata(null, OnBrushChanged));
        #endregion

        #region Events

        /// <summary>
        /// Event arguments carrying a single value.
        /// </summary>
        public class EventArgs<T> : System.EventArgs
        {
            /// <summary>
            /// The value is set once in the constructor and is only read after that.
            /// </summary>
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
        /// An event raised when selection in a ColorPicker control changes.
        /// </summary>
        public event EventHandler<EventArgs<Color>> ColorChanged;

        #endregion

        #region Private Methods
        private static void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uctrl = (colorpicker)d;
            var color = (Color)e.NewValue;
            uctrl.OnColorChanged(color);
        }

        private void OnColorChanged(Color color)
        {
           // A new brush instance always counts as a change, so OnBrushChanged runs and rect.Color
           // follows the new color.
           Brush = new SolidColorBrush(color);
        }


        private void DoubleColorChip_ForegroundColorChanged(object sender, ColorPicker.EventArgs<Color> e)
        {
            // Events that arrive while the control is still loading are dropped, so initial chip
            // values do not replace a SelectedColor assigned by the caller.
            if (!IsLoaded)
                return;

            SelectedColor = e.Value;
            rect.Color = SelectedColor;
            // Color.ToString gives text such as "#FFFFFFFF". Unlike rect_ColorChanged, this
            // handler raises no ColorChanged.
            txt.Text = e.Value.ToString();
        }

        private void usrColor_Loaded(object sender, RoutedEventArgs e)
        {
            // Catches up on any SelectedColor assigned before loading, since the property
            // callbacks set rect but never txt.
            rect.Color = SelectedColor;
            txt.Text = SelectedColor.ToString();

        }

        private void rect_ColorChanged(object sender, ColorPicker.EventArgs<Color> e)
        {
            if (!IsLoaded)
                return;
            // Assigning SelectedColor also rebuilds Brush and sets rect.Color through the
            // callbacks, so ColorChanged subscribers see all three values in step.
            SelectedColor = e.Value;
            txt.Text = e.Value.ToString();
            if (ColorChanged != null)
                ColorChanged(this, new EventArgs<Color>(SelectedColor));
        }
        #endregion
    }
}
