/*
 * Opens a window that lists every file found under the relative TextureMaps folder and all its
 * subfolders. It returns the double-clicked entry through PathImage and then closes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.IO;

namespace EffectLibrary
{
	/// <summary>
	/// Logica di interazione per elencoTexture.xaml
	/// </summary>
    public partial class elencoTexture : Window
    {

        /// <summary>
        /// Recurses depth-first, so a folder's own files are added before those of its subfolders,
        /// and each entry is stored by full path. A missing folder makes Directory.GetFiles throw.
        /// </summary>
        private void LoadTexture(string directory)
        {
            foreach (string s in Directory.GetFiles(directory))
            {
                ListTexture.Add(new Texture(new FileInfo(s).FullName));
            }
            foreach (string d in Directory.GetDirectories(directory))
            {
                LoadTexture(d);
            }
        }
        public List<Texture> ListTexture = new List<Texture>();
        private string dirTexture ="TextureMaps";
		public elencoTexture()
		{
			this.InitializeComponent();
            ListTexture.Clear();
            LoadTexture(dirTexture);
			// The list is filled completely before it becomes the ItemsSource, because a plain
			// List raises no change notifications.
			effetti.ItemsSource = ListTexture;
		}

        public static readonly DependencyProperty PathImageProperty =
            DependencyProperty.Register("PathImage",
                                        typeof(string),
                                        typeof(elencoTexture));
        public string PathImage
        {
            get { return (string)GetValue(PathImageProperty); }
            set { SetValue(PathImageProperty, value); }
        }


		private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount == 2)
			{
				// The Border's Tag is expected to hold the item's path. It is copied into
				// PathImage before Close so the caller can read it after the window ends.
				PathImage = ((System.Windows.Controls.Border)sender).Tag.ToString();
				Close();
			}
		}
	}
	
}
