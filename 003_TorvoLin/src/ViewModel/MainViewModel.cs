/*
 * Tracks whether an order is being sent and exposes the inverse for bindings.
 */
using System.ComponentModel;

namespace TorvoLin.ViewModel
{
    public class MainViewModel : INotifyPropertyChanged
    {
        bool sendingOrder = false;
        public bool SendingOrder
        {
            get { return sendingOrder; }
            // NotSendingOrder is also raised because it has no setter of its own; without it,
            // bindings to the inverse would keep the stale value.
            set { sendingOrder = value; NotifyPropertyChanged("SendingOrder"); NotifyPropertyChanged("NotSendingOrder"); }
        }

        public bool NotSendingOrder
        {
            get { return !sendingOrder; }
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(string strInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }
        #endregion
    }
}
