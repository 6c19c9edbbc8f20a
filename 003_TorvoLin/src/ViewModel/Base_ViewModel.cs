/*
 * Base for view models: a subclass passes a property name to NotifyPropertyChanged, which raises
 * PropertyChanged only when a handler is attached.
 */
using System;
using System.ComponentModel;

namespace TorvoLin.ViewModel
{
    public class Base_ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(String strInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }
    }
}
