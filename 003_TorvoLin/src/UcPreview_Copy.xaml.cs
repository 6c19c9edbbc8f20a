/*
 * Shows an image in a modal window as a 3D preview. OpenDialog copies its arguments into private
 * fields and then blocks on ShowDialog. The preview control draws the image only after the window
 * content has rendered.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.Imaging;


namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per wpreviewfotoquadro.xaml
    /// </summary>
    public partial class wpreviewfotoquadro
    {
        #region private
        private BitmapImage source = null;
        private Size sizeall;
        private Rect Sizein;
        private Brush borderBrush = null;
        System.Windows.Controls.Image opacitymask = null;
        #endregion
        public wpreviewfotoquadro()
        {
            InitializeComponent();

        }
        /// <summary>
        /// The border brush and the opacity mask are optional and default to null. Each argument is
        /// stored as given and passed unchanged to the preview control when rendering starts.
        /// </summary>
        public static void OpenDialog(BitmapImage source, Size sizeall, Rect Sizein,Brush BorderBrush = null, System.Windows.Controls.Image opacitymask=null)
        {
            wpreviewfotoquadro w = new wpreviewfotoquadro();
            w.source = source;
            w.sizeall = sizeall;
            w.Sizein = Sizein;
            w.borderBrush = BorderBrush;
            w.opacitymask = opacitymask;
            w.ShowDialog();
        }
        /// <summary>
        /// ContentRendered fires after the window has drawn its content, so the preview is built
        /// after layout. OpenDialog sets the fields before ShowDialog, so they are already filled
        /// here.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            preview.Show3DPreview(source,sizeall, Sizein, borderBrush,opacitymask);
        }

        private void Chiudi_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
       
        
    }
}
