using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using InstagramPhotoControl.DataModel;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.IO;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Logica di interazione per InstagramCommenti.xaml
    /// </summary>
    public partial class InstagramCommenti
    {
        public event InstagramCommentAddEventHandler CommentAdd;
        public InstagramCommenti()
        {
            InitializeComponent();
        }

        public void LoadDataAndShow(String fullPath)
        {
            ObservableCollection<InstagramPhotoComments> listcomments = null;
            XmlSerializer xs = new XmlSerializer(typeof(ObservableCollection<InstagramPhotoComments>));

            // FileMode.Open throws if the file does not exist, and nothing here catches that or a
            // deserialization error.
            using (FileStream fs = new FileStream(fullPath, FileMode.Open))
            {
                listcomments = xs.Deserialize(fs) as ObservableCollection<InstagramPhotoComments>;
            }

            // An empty list hides the panel and leaves the old DataContext in place.
            if (listcomments.Count > 0)
            {
                this.DataContext = listcomments;
                this.Visibility = System.Windows.Visibility.Visible;
            }
            else
                this.Visibility = System.Windows.Visibility.Hidden;

                
        }
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click on the dark backdrop closes the panel.
            this.Visibility = Visibility.Hidden;
        }

        private void bselection_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Follows the template from the clicked TextBlock up through StackPanel, Border and
            // Grid to get the Grid's DataContext. This depends on the click landing exactly on the
            // TextBlock; a click on the padding has a different OriginalSource.
            var comment = ((((e.OriginalSource as FrameworkElement).Parent as StackPanel).Parent as Border).Parent as Grid).DataContext;

            if (this.CommentAdd != null)
                CommentAdd(sender, new EventArgs<InstagramPhotoComments>(comment as InstagramPhotoComments));
        }
    }
}
