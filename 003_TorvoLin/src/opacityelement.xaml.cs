/*
 * Dialog that lets the user change the opacity of one canvas element and then keep or undo the
 * change. SelectedElement must be assigned first: it snapshots the element's position, size,
 * rotation, flip scale, opacity and opacity mask, then seeds the slider and the gradient control.
 * Slider moves write opacity straight to the element. The OK handler only plays the closing
 * storyboard, while Chiudi_Click first writes the whole snapshot back. Storyboard resources
 * animate opening and closing, and the window closes when a storyboard completes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace TorvoLin
{
    public partial class opacityElement : Window
    {

        FrameworkElement selectedElement;
        /// <summary>
        /// Snapshot taken when SelectedElement is set; it is the only record used to undo edits.
        /// </summary>
        InfoElement.OriginalStatus original;
        public FrameworkElement SelectedElement
        {

            get
            {
                return selectedElement;
            }

            set
            {
                // RenderTransform must be a TransformGroup whose first child is a RotateTransform
                // and whose second is a ScaleTransform, or the casts in the next statement throw.
                // Setting the slider afterwards raises slider3_ValueChanged when the value
                // differs, which writes the same opacity back.
                selectedElement = value;
                //get the original element
                original = new InfoElement.OriginalStatus(Canvas.GetLeft(selectedElement), Canvas.GetTop(selectedElement), selectedElement.ActualWidth, selectedElement.ActualHeight, ((RotateTransform)((TransformGroup)selectedElement.RenderTransform).Children[0]).Angle, new Point(((ScaleTransform)((TransformGroup)selectedElement.RenderTransform).Children[1]).ScaleX, ((ScaleTransform)((TransformGroup)selectedElement.RenderTransform).Children[1]).ScaleY), selectedElement.Opacity, selectedElement.OpacityMask);

                //get the slider
                slider3.Value = original.Opacity;
                // Chiudi_Click restores OpacityMask from the snapshot, so any mask set on the
                // element while the dialog is open is undone on cancel.
                uIOpacityGradient1.Element = selectedElement;
            }
        }

        public opacityElement()
        {
            // Once the XAML is loaded, the border's warp effect gets fixed starting parameters.
            // The effect must be a WarpShaderLibrary.WarpEffect, or the casts throw.
            InitializeComponent();
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).U3 = 0.1;
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).U4 = 0.05;
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).D1 = 0;
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).D2 = 0.2;
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).R4 = 0;
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).R2 = 0;
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).R3 = 0;
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).R1 = 0;
        }



        private void window_ContentRendered(object sender, EventArgs e)
        {
            //azioni all'apertura della finestra
            Storyboard sb = (Storyboard)FindResource("OpenWindow");
            // Runs once the content has first rendered, so the opening animation starts on a
            // window that is already drawn.
            sb.Begin();

        }

        private void Chiudi_Click(object sender, RoutedEventArgs e)
        {
            // Undo path: every captured property is written back before the close animation, so
            // the element looks as it did when SelectedElement was set.
            selectedElement.Height = original.Height;
            selectedElement.Width = original.Width;
            Canvas.SetTop(selectedElement, original.Y);
            Canvas.SetLeft(selectedElement, original.X);
            ((RotateTransform)((TransformGroup)selectedElement.RenderTransform).Children[0]).Angle = original.Rotate;
            ((ScaleTransform)((TransformGroup)selectedElement.RenderTransform).Children[1]).ScaleX = original.FlipXY.X;
            ((ScaleTransform)((TransformGroup)selectedElement.RenderTransform).Children[1]).ScaleY = original.FlipXY.Y;
            selectedElement.OpacityMask = original.OpacityMask;
            selectedElement.Opacity = original.Opacity;

            Storyboard sb = (Storyboard)FindResource("CloseWindow");
            sb.Begin();
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            // Closing waits for the storyboard to finish, so the closing animation can play out.
            Close();
        }

        /// <summary>
        /// Sets the warp parameters to 0 or 1 when a storyboard finishes, replacing the starting
        /// values from the constructor.
        /// </summary>
        private void Storyboard_Completed_1(object sender, EventArgs e)
        {
            //pulisco l'effetto 
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).U3 = 0;
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).U4 = 0;
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).D1 = 1;
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).D2 = 1;
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).R4 = 1;
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).R2 = 1;
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).R3 = 1;
            ((WarpShaderLibrary.WarpEffect)this.infoBorder.Effect).R1 = 1;
        }

        /// <summary>
        /// Confirm path: nothing is restored, so the opacity chosen with the slider stays on the
        /// element.
        /// </summary>
        private void btok_Click(object sender, RoutedEventArgs e)
        {
            //azione di invio
            Storyboard sb = (Storyboard)FindResource("CloseWindow");
            sb.Begin();
        }

        private void win_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down, hence the check; pressing anywhere on
            // the window drags it.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void slider3_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Opacity follows the slider live, and the label shows it as a whole percentage. For
            // example, 0.45 gives "  45%".
            selectedElement.Opacity = e.NewValue;
            // The label is checked for null because it may not exist yet when the handler runs.
            if (lvalue != null)
            {
                lvalue.Content = "  " + (e.NewValue * 100).ToString("N0") + "%";
            }
        }



    }
}
