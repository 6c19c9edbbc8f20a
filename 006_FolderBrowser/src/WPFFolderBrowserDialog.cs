// Stands in for WPFFolderBrowser.WPFFolderBrowserDialog, the folder picker of the open-source
// WPF Folder Browser library (not served), which the program takes from this assembly: here a
// wrapper over the WinForms FolderBrowserDialog with the members the program calls.
namespace WPFFolderBrowser
{
    public class WPFFolderBrowserDialog
    {
        public WPFFolderBrowserDialog(string title)
        {
            Title = title;
            InitialDirectory = "";
            FileName = "";
        }

        public string Title { get; set; }

        /// <summary>Folder the dialog opens in.</summary>
        public string InitialDirectory { get; set; }

        /// <summary>The folder chosen.</summary>
        public string FileName { get; set; }

        /// <summary>
        /// Shows the picker; true when a folder was chosen (FileName), false when cancelled.
        /// </summary>
        public bool? ShowDialog()
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.Description = Title;
                dialog.ShowNewFolderButton = true;
                dialog.SelectedPath = string.IsNullOrEmpty(FileName) ? InitialDirectory : FileName;
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }
                FileName = dialog.SelectedPath;
                return true;
            }
        }
    }
}
