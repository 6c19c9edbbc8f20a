/*
 * Declares attached brush properties that any WPF element can carry, such as pyIcon.ForegroundBase
 * set in XAML, so styles or templates can read per-element colours for the normal, mouse-over and
 * disabled states. Each property has a static Get/Set pair that wraps GetValue and SetValue on the
 * target object.
 */
using System.Windows;
using System.Windows.Media;

namespace TorvoLin.MyUserControl
{
    public class pyIcon
    {
        #region Dipendenze

        /// <summary>
        /// pyIcon is not a DependencyObject, and RegisterAttached is what lets these values be
        /// stored on other elements; an element that never sets the value reads the metadata
        /// default, here Brushes.Black.
        /// </summary>
        public static readonly DependencyProperty ForegroundBaseProperty =
               DependencyProperty.RegisterAttached("ForegroundBase", typeof(Brush), typeof(pyIcon), new FrameworkPropertyMetadata(Brushes.Black));

        /// <summary>
        /// Returns the element's own value, or the registered default when none was set; the cast
        /// holds because registration restricts values to Brush.
        /// </summary>
        public static Brush GetForegroundBase(DependencyObject obj)
        {
            return (Brush)obj.GetValue(ForegroundBaseProperty);
        }

        public static void SetForegroundBase(DependencyObject obj, Brush value)
        {
            obj.SetValue(ForegroundBaseProperty, value);
        }

        /// <summary>
        /// The default SolidColorBrush is created once, when the type initialises, and is shared by
        /// every element that leaves this property unset.
        /// </summary>
        public static readonly DependencyProperty ForegroundMouseOverProperty =
               DependencyProperty.RegisterAttached("ForegroundMouseOver", typeof(Brush), typeof(pyIcon), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0xF3, 0x5E, 0x15))));

        public static Brush GetForegroundMouseOver(DependencyObject obj)
        {
            return (Brush)obj.GetValue(ForegroundMouseOverProperty);
        }

        public static void SetForegroundMouseOver(DependencyObject obj, Brush value)
        {
            obj.SetValue(ForegroundMouseOverProperty, value);
        }

        /// <summary>
        /// Elements that set no disabled brush fall back to Brushes.BurlyWood.
        /// </summary>
        public static readonly DependencyProperty ForegroundDisabledProperty =
               DependencyProperty.RegisterAttached("ForegroundDisabled", typeof(Brush), typeof(pyIcon), new FrameworkPropertyMetadata(Brushes.BurlyWood));

        public static Brush GetForegroundDisabled(DependencyObject obj)
        {
            return (Brush)obj.GetValue(ForegroundDisabledProperty);
        }

        public static void SetForegroundDisabled(DependencyObject obj, Brush value)
        {
            obj.SetValue(ForegroundDisabledProperty, value);
        }

        /// <summary>
        /// Follows the same attached pattern, with its own default colour.
        /// </summary>
        public static readonly DependencyProperty ForegroundMouseOverRedProperty =
            DependencyProperty.RegisterAttached("ForegroundMouseOverRed", typeof(Brush), typeof(pyIcon), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00))));
        public static Brush GetForegroundMouseOverRed(DependencyObject obj)
        {
            return (Brush)obj.GetValue(ForegroundMouseOverRedProperty);
        }
        public static void SetForegroundMouseOverRed(DependencyObject obj, Brush value)
        {
            obj.SetValue(ForegroundMouseOverRedProperty, value);
        }

        /// <summary>
        /// The default SolidColorBrush here has the same ARGB bytes as the ForegroundMouseOverRed
        /// default.
        /// </summary>
        public static readonly DependencyProperty ForegroundMouseOverGreenProperty =
               DependencyProperty.RegisterAttached("ForegroundMouseOverGreen", typeof(Brush), typeof(pyIcon), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00))));
        public static Brush GetForegroundMouseOverGreen(DependencyObject obj)
        {
            return (Brush)obj.GetValue(ForegroundMouseOverGreenProperty);
        }
        public static void SetForegroundMouseOverGreen(DependencyObject obj, Brush value)
        {
            obj.SetValue(ForegroundMouseOverGreenProperty, value);
        }
        #endregion
    }
}
