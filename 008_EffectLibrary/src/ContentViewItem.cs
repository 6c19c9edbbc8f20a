/*
 * Holds one view entry: a display name, a template key and arbitrary content. Each setter stores
 * its value and then raises PropertyChanged with the property's name, so bound WPF views refresh.
 * ContentTemplateSelector reads TemplateKey to choose the template.
 */
using System.ComponentModel;             

namespace EffectLibrary
{
    public class ContentViewItem : INotifyPropertyChanged
    {
        #region PROPERTIES

        private string _DisplayName;
        private string _templateKey;
        private object _content;


        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                // Every assignment raises the notification, even when the new value equals the old
                // one.
                _DisplayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        public string TemplateKey
        {
            get
            {
                return _templateKey;
            }
            set
            {
                _templateKey = value;
                OnPropertyChanged("TemplateKey");
            }
        }

        public object Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
                OnPropertyChanged("Content");
            }
        }


        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the event to a local first stops a handler removed between the null check
            // and the call from causing a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }
}
