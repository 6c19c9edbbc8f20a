/*
 * Base for the view models here: NotifyPropertyChanged raises PropertyChanged with the given
 * property name, and does nothing when no handler is attached.
 */
namespace EsploraFoto
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    public class MainViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(string strInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }

    }
}
