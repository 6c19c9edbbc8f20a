/*
 * Dialog that edits the drop shadow of the element the caller puts in elSelected, which must be
 * set before the window renders. On render it saves a copy of the element's current shadow in eff
 * and gives the element a fresh DropShadowEffect carrying those values. It then binds the
 * direction, blur, depth and opacity controls two-way to that effect, so edits show live on the
 * element. Annulla puts the saved copy back, while Chiudi keeps the edits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per infoshadow.xaml
    /// </summary>
    public partial class infoshadow : Window
    {
        public System.Windows.FrameworkElement elSelected { get; set; }
        /// <summary>
        /// Copy of the shadow the element had when the dialog opened, or null if it had none;
        /// Annulla restores it.
        /// </summary>
        Effect eff { get; set; }

        public MessageBoxResult DialogResult { get { return Result; } set { Result = value; } }

        MessageBoxResult Result = MessageBoxResult.OK;

        public infoshadow ()
        {
            InitializeComponent();

            this.infoBorder.Opacity = 0;
            // Overrides the field's initial OK, so the result reads None until
            // Storyboard_Completed runs.
            DialogResult = MessageBoxResult.None;
        }

        void window_ContentRendered(object sender, EventArgs e)
        {
            ((Storyboard)this.FindResource("OpenWindow")).Begin();
            if(elSelected!=null && elSelected.Effect != null)
            {
                // The values are copied into a separate object so they survive while the element's
                // own effect is replaced and edited.
                eff = new DropShadowEffect();
                (eff as DropShadowEffect).Color = (elSelected.Effect as DropShadowEffect).Color;
                (eff as DropShadowEffect).Direction = (elSelected.Effect as DropShadowEffect).Direction;
                (eff as DropShadowEffect).BlurRadius = (elSelected.Effect as DropShadowEffect).BlurRadius;
                (eff as DropShadowEffect).ShadowDepth = (elSelected.Effect as DropShadowEffect).ShadowDepth;
                (eff as DropShadowEffect).Opacity = (elSelected.Effect as DropShadowEffect).Opacity;
            }
            // Default shadow for an element that had none: DimGray, blur 10, depth 5. When a
            // shadow existed, the copied values overwrite these just below.
            elSelected.Effect = new DropShadowEffect() { Color = Colors.DimGray, BlurRadius = 10, ShadowDepth = 5 };
            if(eff != null)
            {
                (elSelected.Effect as DropShadowEffect).Color = (eff as DropShadowEffect).Color;
                (elSelected.Effect as DropShadowEffect).Direction = (eff as DropShadowEffect).Direction;
                (elSelected.Effect as DropShadowEffect).BlurRadius = (eff as DropShadowEffect).BlurRadius;
                (elSelected.Effect as DropShadowEffect).ShadowDepth = (eff as DropShadowEffect).ShadowDepth;
                (elSelected.Effect as DropShadowEffect).Opacity = (eff as DropShadowEffect).Opacity;
            }
            direction.SetBinding(EffectLibrary.angleMap.AngleProperty, new Binding("Direction") { Source = elSelected.Effect, Mode = BindingMode.TwoWay });
            blur.SetBinding(EffectLibrary.slideBar.ValueProperty, new Binding("BlurRadius") { Source = elSelected.Effect, Mode = BindingMode.TwoWay });
            depth.SetBinding(EffectLibrary.slideBar.ValueProperty, new Binding("ShadowDepth") { Source = elSelected.Effect, Mode = BindingMode.TwoWay });
            opacity.SetBinding(EffectLibrary.slideBar.ValueProperty, new Binding("Opacity") { Source = elSelected.Effect, Mode = BindingMode.TwoWay });
            // The color is pushed once rather than bound; later picks reach the effect through
            // color_ColorChanged.
            color.SelectedColor = (elSelected.Effect as DropShadowEffect).Color;
        }

        private void window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Chiudi_Click(object sender, RoutedEventArgs e)
        {
            ((Storyboard)this.FindResource("CloseWindow")).Begin();
        }

        /// <summary>
        /// The buttons only begin the CloseWindow storyboard and never call Close themselves; the
        /// window closes here when a storyboard hooked to this handler completes.
        /// </summary>
        private void Storyboard_Completed(object sender, EventArgs e)
        {
            // Reached after both Chiudi and Annulla, so the result is OK either way; a cancel
            // shows only in the restored Effect.
            DialogResult = MessageBoxResult.OK;
            Close();
        }

        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            // If the element had no shadow, eff is null, and this removes the shadow added on
            // open.
            elSelected.Effect = eff;
            ((Storyboard)this.FindResource("CloseWindow")).Begin();
        }

        private void color_ColorChanged(object sender, EffectLibrary.colorpicker.EventArgs<System.Windows.Media.Color> e)
        {
            (elSelected.Effect as DropShadowEffect).Color = e.Value;
        }

        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
