/*
 * Drives the photo-load overlay: one method moves the import progress bar forward one step and
 * shows its share as a whole percentage, and two others clear the wait cursor and collapse the
 * overlay.
 */
using System.Windows;
using System.Windows.Input;

namespace TorvoLin
{
    public partial class H5Main : Window
    {
        private void EndPhotoLoad()
        {
            Mouse.OverrideCursor = null;
            brdloadFoto.Visibility = Visibility.Collapsed;

        }

        private void StepPhotoLoadProgress()
        {
            pbImport.Value += 1;
            // For example, Value 3 of Maximum 12 gives 0.25, which "P0" formats as 25 percent with
            // no decimals.
            txtpbApp.Text = (pbImport.Value / pbImport.Maximum).ToString("P0");
        }

        private void HidePhotoLoadOverlay()
        {
            Mouse.OverrideCursor = null;
            brdloadFoto.Visibility = Visibility.Collapsed;
        }

        private delegate void UpdateDelegate(DependencyProperty dp, object value);
    }
}
