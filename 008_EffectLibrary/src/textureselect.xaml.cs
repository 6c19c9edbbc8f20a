/*
 * Lets the user choose a texture image, either from disk through a file dialog or from an
 * elencoTexture window. The chosen image is shown in image1 and exposed through the Texture
 * dependency property as an ImageBrush. Both paths build a BitmapImage from the chosen path and
 * wrap it in a new brush. Cancelling either path leaves Texture unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EffectLibrary
{
    public partial class textureSelect : UserControl
    {
        public static readonly DependencyProperty TextureProperty =
                DependencyProperty.Register("Texture",
                typeof(Brush), typeof(textureSelect));

        public Brush Texture
        {
            get
            {
                return (Brush)GetValue(TextureProperty);
            }
            set
            {
                SetValue(TextureProperty, value);
            }
        }

        public textureSelect()
        {
            InitializeComponent();
        }

        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            // There is one entry per format, followed by an entry covering all of them. The dialog
            // starts on the first entry, so only bitmaps show until the user switches.
            openFileDialog.Filter =
            "Bitmap|*.bmp|" +
            "Gif|*.gif|" +
            "Jpeg|*.jpg;*.jpeg|" +
            "Png|*.png|" +
            "Tiff|*.tif;*.tiff|" +
            "Tutti i Formati|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff";

            openFileDialog.Multiselect = false;
            if (openFileDialog.ShowDialog() == true)
            {
                this.image1.Source = new BitmapImage(new Uri(openFileDialog.FileName));
                // The brush is built from the same source shown in image1, so the preview and the
                // texture always match.
                Texture = new ImageBrush(this.image1.Source);
            }

        }

        private void btnLibrary_Click(object sender, RoutedEventArgs e)
        {
            elencoTexture et = new elencoTexture();
            // PathImage is cleared before the window opens, so only a path set while it is open
            // counts.
            et.PathImage = "";
            et.ShowDialog();

            // A null or empty PathImage after the window closes counts as "nothing chosen" and
            // keeps the current texture.
            if ((et.PathImage != null) && (et.PathImage != ""))
            {
                this.image1.Source = new BitmapImage(new Uri(et.PathImage));
                Texture = new ImageBrush(this.image1.Source);
            }
        }
    }
}
