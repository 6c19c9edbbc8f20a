/*
 * A user control that shows a file name, a position, a size and a rotation angle, all held in
 * dependency properties so they can be bound. Position and size are in WPF units; XYmm and LHmm
 * turn them into whole millimetres at 96 units per inch. The Gradi setter folds an angle into 0 to
 * 360 and stores it as text with a degree sign. IsNomefileEnabled shows or hides the first two
 * children of the Grid inside the control's Border.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace CalroBex.VisualElement
{
    /// <summary>
    /// Logica di interazione per toolTipElement.xaml
    /// </summary>
    public partial class toolTipElement : UserControl
    {
        public toolTipElement()
        {
            InitializeComponent();
        }

        [Bindable(true)]
        [Browsable(true)]
        [Category("Appearance")]
        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }

        /// <summary>
        /// The default value is the literal text "FileName" until something is set.
        /// </summary>
        private static readonly DependencyProperty FileNameProperty =
        DependencyProperty.Register("FileName", typeof(string), typeof(toolTipElement), new FrameworkPropertyMetadata("FileName"));

        #region XY
        [Bindable(true)]
        [Browsable(true)]
        [Category("Appearance")]
        public Point XY
        {
            get { return (Point)GetValue(XYProperty); }
            set { SetValue(XYProperty, value); }
        }

        [Bindable(true)]
        [Browsable(true)]
        [Category("Appearance")]
        public Point XYmm
        {
            get
            {
                // This is a computed getter, not a dependency property, so it raises no change
                // notice when XY changes. Example: X = 192 gives 192 / 96 * 25.4 = 50.8, which
                // rounds to 51.
                return new Point(
                    Math.Round(((Point)GetValue(XYProperty)).X / 96 * 25.4),
                    Math.Round(((Point)GetValue(XYProperty)).Y / 96 * 25.4));
            }
        }

        private static readonly DependencyProperty XYProperty =
        DependencyProperty.Register("XY", typeof(Point), typeof(toolTipElement), null);
        #endregion

        #region L,H
        [Bindable(true)]
        [Browsable(true)]
        [Category("Appearance")]
        public Size LH
        {
            get { return (Size)GetValue(LHProperty); }
            set { SetValue(LHProperty, value); }
        }

        [Bindable(true)]
        [Browsable(true)]
        [Category("Appearance")]
        public Size LHmm
        {
            get {
                // Same conversion as XYmm: a width of 96 gives 25.4, which rounds to 25.
                return CommonData.Utility.SizeSafe(
               Math.Round((double)((Size)GetValue(LHProperty)).Width / 96 * 25.4),
                Math.Round((double)((Size)GetValue(LHProperty)).Height / 96 * 25.4));

            }
        }

        private static readonly DependencyProperty LHProperty =
        DependencyProperty.Register("LH", typeof(Size), typeof(toolTipElement), null);
        #endregion 

        #region Rotazione in gradi
        [Bindable(true)]
        [Browsable(true)]
        [Category("Appearance")]
        public string Gradi
        {
            get { return (string)GetValue(GradiProperty); }
            set { 
                // A null value becomes 0, and text that is not a number throws FormatException.
                // Only a trailing degree sign is removed, and the text is parsed with the current
                // culture.
                double vecchioDegree = System.Convert.ToDouble(value == null ? value : value.TrimEnd('°'));
                // Example: "450" becomes 90 and "-90°" becomes 270. Exactly 360 and 0 are kept as
                // they are, because the loops test strictly greater and strictly less.
                while (vecchioDegree > 360)
                {
                    vecchioDegree -= 360;
                }
                while (vecchioDegree < 0)
                {
                    vecchioDegree += 360;
                }
                // XAML and bindings set GradiProperty directly without going through this setter,
                // so only values set from code are normalised.
                SetValue(GradiProperty,vecchioDegree.ToString()+"°"); }
        }

        private static readonly DependencyProperty GradiProperty =
        DependencyProperty.Register("Gradi", typeof(string), typeof(toolTipElement), null);
        #endregion

        #region IsNomefileEnab
        [Bindable(true)]
        [Browsable(false)]
        [Category("Appearance")]
        public bool IsNomefileEnabled
        {
            get { return (bool)GetValue(IsNomefileEnabledProperty); }
            set { SetValue(IsNomefileEnabledProperty, value); }
        }
        /// <summary>
        /// The default is true. The callback runs only when the value changes, so the control
        /// starts with whatever visibility its XAML defines.
        /// </summary>
        private static readonly DependencyProperty IsNomefileEnabledProperty =
        DependencyProperty.Register("IsNomefileEnabled", typeof(bool), typeof(toolTipElement),
           new FrameworkPropertyMetadata(
               true,
               FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
               new PropertyChangedCallback(OnIsNomefileEnabledPropertyChanged)));
               
        private static void OnIsNomefileEnabledPropertyChanged(DependencyObject o,
            DependencyPropertyChangedEventArgs e)
        {
            // The casts assume Content is a Border whose Child is a Grid with at least two
            // children; any other layout throws here.
            var toolTipElementEL = (toolTipElement)o;
            var value = (bool)e.NewValue;
            if (value == false)
            {
                ((Grid)((Border)toolTipElementEL.Content).Child).Children[0].Visibility = Visibility.Collapsed;
                ((Grid)((Border)toolTipElementEL.Content).Child).Children[1].Visibility = Visibility.Collapsed;
            }
            else
            {
                ((Grid)((Border)toolTipElementEL.Content).Child).Children[0].Visibility = Visibility.Visible;
                ((Grid)((Border)toolTipElementEL.Content).Child).Children[1].Visibility = Visibility.Visible;
            }
        }
        #endregion
    }

}
