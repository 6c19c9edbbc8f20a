using System;
using System.ComponentModel;

namespace FacebookPhotoControl.DataModel
{
    /// <summary>
    /// An album of the signed-in user; Selected is bound to the album's checkbox and notifies.
    /// </summary>
    public class FacebookAlbum : INotifyPropertyChanged
    {
        public string IDAlbum { get; set; }
        public string NomeAlbum { get; set; }
        public string AlbumCoverPhotoLink { get; set; }
        bool selected;
        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected != value)
                {
                    selected = value;
                    NotifyPropertyChanged("Selected");
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
