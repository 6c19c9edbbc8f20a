/*
 * Holds one photo's ID, name and two links as plain settable properties; only the selection flag
 * carries state that a bound view can watch for changes.
 */
using System;
using System.ComponentModel;

namespace FacebookPhotoControl.DataModel
{
    /// <summary>
    /// Raises change notification only for Selected, which the checkbox binds two-way; the view's
    /// thumbnail binds Source, the thumbnail link.
    /// </summary>
    public class FacebookPhoto : INotifyPropertyChanged
    {
        public string IDFoto { get; set; }
        public string NomeFoto { get; set; }
        public string ThumbLink { get; set; }
        public string Link { get; set; }
        /// <summary>
        /// Read-only and never notified, so changing ThumbLink later does not update a view already
        /// bound to Source.
        /// </summary>
        public string Source { get { return ThumbLink; } }
        bool selected;
        public bool Selected
        {
            get { return selected; }
            set
            {
                // Skipping equal values means a two-way binding that writes back the same value
                // raises no further event.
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
