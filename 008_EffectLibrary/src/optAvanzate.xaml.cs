/*
 * Runs an animated borderless window whose infoBorder carries a WarpEffect. The constructor and
 * Close_Storyboard_Completed set the same warp values, so the window opens from and closes into
 * that distorted state. After the OpenWindow storyboard, which starts on first render, the warp is
 * set to neutral values and the close, title and reset elements are shown. ChiudiForm reverses
 * this by hiding those elements before it starts CloseWindow. Reset delegates to whatever
 * IEffectBase is hosted in brd.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using WarpShaderLibrary;

namespace EffectLibrary
{
    /// <summary>
    /// Logica di interazione per optAvanzate.xaml
    /// </summary>
    public partial class optAvanzate : Window
    {
        public optAvanzate()
        {
            InitializeComponent();

            ((WarpEffect)infoBorder.Effect).U3 = 0.1;
            ((WarpEffect)infoBorder.Effect).U4 = 0.05;

            ((WarpEffect)infoBorder.Effect).D1 = 0;
            ((WarpEffect)infoBorder.Effect).D2 = 0.2;

            ((WarpEffect)infoBorder.Effect).R4 = 0;
            ((WarpEffect)infoBorder.Effect).R2 = 0;
            ((WarpEffect)infoBorder.Effect).R3 = 0;
            ((WarpEffect)infoBorder.Effect).R1 = 0;
        
        }


        private void infoBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the window be dragged by its border while the left button is held.
            this.DragMove();
        }

        /// <summary>
        /// Once opening finishes, U3 and U4 go to 0 and the D and R values go to 1. The controls
        /// become visible only now, so they cannot be used during the animation.
        /// </summary>
        private void Open_Storyboard_Completed(object sender, EventArgs e)
        {
            ((WarpEffect)infoBorder.Effect).U3 = 0;
            ((WarpEffect)infoBorder.Effect).U4 = 0;

            ((WarpEffect)infoBorder.Effect).D1 = 1;
            ((WarpEffect)infoBorder.Effect).D2 = 1;

            ((WarpEffect)infoBorder.Effect).R4 = 1;
            ((WarpEffect)infoBorder.Effect).R2 = 1;
            ((WarpEffect)infoBorder.Effect).R3 = 1;
            ((WarpEffect)infoBorder.Effect).R1 = 1;

            rectChiudi.Visibility = Visibility.Visible;
            txtTitle.Visibility = Visibility.Visible;
            rectReset.Visibility = Visibility.Visible;
        
        }

        private void Close_Storyboard_Completed(object sender, EventArgs e)
        {
            ((WarpEffect)infoBorder.Effect).U3 = 0.1;
            ((WarpEffect)infoBorder.Effect).U4 = 0.05;

            ((WarpEffect)infoBorder.Effect).D1 = 0;
            ((WarpEffect)infoBorder.Effect).D2 = 0.2;

            ((WarpEffect)infoBorder.Effect).R4 = 0;
            ((WarpEffect)infoBorder.Effect).R2 = 0;
            ((WarpEffect)infoBorder.Effect).R3 = 0;
            ((WarpEffect)infoBorder.Effect).R1 = 0;


            
            // The warp is restored to its starting values before closing.
            this.Close();
        }

        private void main_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void main_ContentRendered(object sender, EventArgs e)
        {
            ((System.Windows.Media.Animation.Storyboard)this.FindResource("OpenWindow")).Begin();
        }

        /// <summary>
        /// Hides the interactive elements first so they cannot be clicked while CloseWindow runs.
        /// </summary>
        public void ChiudiForm()
        {
            rectReset.Visibility = Visibility.Collapsed;
            rectChiudi.Visibility = Visibility.Collapsed;
            txtTitle.Visibility = Visibility.Collapsed;
            ((System.Windows.Media.Animation.Storyboard)this.FindResource("CloseWindow")).Begin();
        }

        private void rectChiudi_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChiudiForm();
        }

        /// <summary>
        /// Throws if brd.Content does not implement IEffectBase.
        /// </summary>
        private void rectReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ((ShaderEffectLibrary.EffectFiles.IEffectBase)brd.Content).ResetValue();
        }
    }
}
