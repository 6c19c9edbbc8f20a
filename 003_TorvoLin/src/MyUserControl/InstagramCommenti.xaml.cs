/*
 * Reads a list of photo comments from an XML file, binds it as the control's DataContext and shows
 * the control only when the list has entries. A left click on the border hides the control again.
 * A click inside a comment raises CommentAdd with the comment found under the pointer.
 */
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

        /// <summary>
        /// The whole file is opened with FileMode.Open and deserialized before any visual change,
        /// so a missing file throws and the control keeps its previous state. An empty list only
        /// hides the control and leaves the old DataContext in place.
        /// </summary>
        public void LoadDataAndShow(String fullPath)
        {
            ObservableCollection<InstagramPhotoComments> listcomments = null;
            XmlSerializer xs = new XmlSerializer(typeof(ObservableCollection<InstagramPhotoComments>));

            using (FileStream fs = new FileStream(fullPath, FileMode.Open))
            {
                listcomments = xs.Deserialize(fs) as ObservableCollection<InstagramPhotoComments>;
            }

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
            this.Visibility = Visibility.Hidden;
        }

        private void bselection_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Takes the comment from the DataContext that the clicked element inherits from the
            // item template, so a click on the padding or border finds the same comment.
            var source = e.OriginalSource as FrameworkElement;
            var comment = source != null ? source.DataContext as InstagramPhotoComments : null;
            if (comment == null)
                return;

            // With no subscriber the click is ignored. Otherwise the original sender is passed
            // through and the comment is wrapped in EventArgs<InstagramPhotoComments>.
            if (this.CommentAdd != null)
                CommentAdd(sender, new EventArgs<InstagramPhotoComments>(comment));
        }
    }
}
