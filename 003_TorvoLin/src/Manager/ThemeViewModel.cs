/*
 * Base for the theme classes: RaisePropertyChangedEvent tells bound listeners which property
 * changed, and does nothing when there is no subscriber.
 */
using System.ComponentModel;

namespace TorvoLin.Manager
{
    public class ThemeViewModel : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
