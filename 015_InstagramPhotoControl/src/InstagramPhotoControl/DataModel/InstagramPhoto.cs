/*
 * Describes one Instagram photo for display. Ids, size and image links are plain properties, while
 * Selected raises PropertyChanged on real changes so bound check boxes stay in step.
 */
using System;
using System.ComponentModel;

namespace InstagramPhotoControl.DataModel
{
    public class InstagramPhoto : INotifyPropertyChanged
    {
        public string IDFoto { get; set; }
        public string NomeFoto { get; set; }
        public int Width { get; set; }
        public int Heigth { get; set; }
        public string ThumbLink { get; set; }
        public string Link { get; set; }
        bool selected;
        public bool Selected
        {
            get { return selected; }
            set
            {
                // Assigning the current value raises nothing, so repeated select-all passes cause
                // no extra notifications.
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
