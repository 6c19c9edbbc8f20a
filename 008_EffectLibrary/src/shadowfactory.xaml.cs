/*
 * Edits a DropShadowEffect exposed as the Shadow dependency property. On load it creates a default
 * gray shadow if none was supplied. It then binds the direction, blur, depth and opacity controls
 * two-way to the effect's matching properties. Colour is not bound: it is copied into the picker
 * once and written back on each picker change.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace EffectLibrary
{
    public partial class shadowfactory
    {

        public System.Windows.UIElement Element { 
            private get;
            set; }

        public static readonly DependencyProperty ShadowProperty =
            DependencyProperty.Register("Shadow",
                                        typeof(System.Windows.Media.Effects.DropShadowEffect),
                                        typeof(shadowfactory));
        public System.Windows.Media.Effects.DropShadowEffect Shadow
        {
            get { return (DropShadowEffect)GetValue(ShadowProperty); }
            set { SetValue(ShadowProperty, value); }
        }

        public shadowfactory()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A Shadow set before load is kept and edited directly, and only a null value is
            // replaced with these defaults.
            if (Shadow == null)
            {
                Shadow = new DropShadowEffect
                {
                    Color = Colors.DimGray,
                    BlurRadius = 10,
                    ShadowDepth = 5,
                };
            }

            // Each binding uses the Shadow object itself as Source, so replacing Shadow after load
            // leaves the controls tied to the earlier effect.
            direction.SetBinding(angleMap.AngleProperty, new System.Windows.Data.Binding("Direction")
                                                              {
                                                                  Source = Shadow,
                                                                  Mode = System.Windows.Data.BindingMode.TwoWay
                                                              });

            blur.SetBinding(slideBar.ValueProperty, new System.Windows.Data.Binding("BlurRadius")
            {
                Source = Shadow,
                Mode = System.Windows.Data.BindingMode.TwoWay
            });

            depth.SetBinding(slideBar.ValueProperty, new System.Windows.Data.Binding("ShadowDepth")
            {
                Source = Shadow,
                Mode = System.Windows.Data.BindingMode.TwoWay
            });

            opacity.SetBinding(slideBar.ValueProperty, new System.Windows.Data.Binding("Opacity")
            {
                Source = Shadow,
                Mode = System.Windows.Data.BindingMode.TwoWay
            });

            color.SelectedColor = Shadow.Color;
        }

        private void color_ColorChanged(object sender, colorpicker.EventArgs<System.Windows.Media.Color> e)
        {
            // Shadow is non-null here only once UserControl_Loaded has run or a caller has set it.
            Shadow.Color = e.Value;
        }

    }
}
