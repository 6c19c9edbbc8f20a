/*
 * A window that lists every file under the TextureMaps folder, resolved against the current
 * directory and searched recursively, and binds the list to effetti. A double-click on an item's
 * border stores that border's Tag in PathImage and closes the window. The caller reads the chosen
 * path after the window closes; it stays null if the window is closed any other way.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Interaction logic for elencoTexture.xaml
    /// </summary>
    public partial class elencoTexture : Window
    {
        public static readonly DependencyProperty PathImageProperty = DependencyProperty.Register("PathImage", typeof(String), typeof(elencoTexture));

        public String PathImage
        {
            get { return (String)GetValue(PathImageProperty); }
            set { SetValue(PathImageProperty, value); }
        }

        public List<Texture> ListTexture = new List<Texture>();
        string dirTexture = "TextureMaps";

        public elencoTexture()
        {
            InitializeComponent();
            ListTexture.Clear();

            LoadTexture(dirTexture);

            effetti.ItemsSource = ListTexture;
        }

        /// <summary>
        /// Walks depth first, adding a directory's files before descending into its subdirectories.
        /// Directory.GetFiles throws if the folder is missing, so the constructor fails.
        /// </summary>
        private void LoadTexture(string directory)
        {
            foreach (var item in Directory.GetFiles(directory))
            {
                this.ListTexture.Add(new Texture(new FileInfo(item).FullName));
            }

            foreach (var item in Directory.GetDirectories(directory))
            {
                LoadTexture(item);

            }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                // The border's Tag is expected to carry the texture's file path.
                this.PathImage = ((Border)sender).Tag.ToString();
                this.Close();
            }
        }
    }

    /// <summary>
    /// One entry in the list: the full file path and a display name taken from it.
    /// </summary>
    public class Texture
    {

        public Texture(string FileName)
        {
            this.FileName = FileName;

        }

        public string FileName
        {
            get;
            set;
        }

        public string DisplayName
        {
            get
            {
                FileInfo fi = new FileInfo(FileName);
                // Replace removes every occurrence of the extension text, not only the ending, so
                // "wood.jpg" shows as "wood".
                return fi.Name.Replace(fi.Extension, "");
            }
        }
    }
}
