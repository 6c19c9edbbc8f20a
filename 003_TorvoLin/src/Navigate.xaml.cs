/*
 * A window that hosts a frame. Source passes straight through to frameNavigate.Source, so setting
 * it navigates the frame, and the button closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.IO.Compression;

namespace TorvoLin
{    
    public partial class Navigate : Window
    {
        public Uri Source
        {
            get { return frameNavigate.Source; }
            set { frameNavigate.Source = value; }
        }

        public Navigate()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
