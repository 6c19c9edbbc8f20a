/*
 * Tracks upload progress for an order. Each progress setter raises PropertyChanged so bound views
 * refresh, and the list type can zero the numeric progress of all its entries.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using CalroBex;
using CalroBex.StoreElement;

namespace TorvoLin.Data
{
    public class UploadOrdineInfo : INotifyPropertyChanged
    {
        private int progressFile;

        /// <summary>
        /// The setters notify even when the value does not change.
        /// </summary>
        public int ProgressFile
        {
            get { return progressFile; }
            set { progressFile = value; NotifyPropertyChanged("ProgressFile"); }
        }

        private string progressNumeroFile;

        public string ProgressNumeroFile
        {
            get { return progressNumeroFile; }
            set { progressNumeroFile = value; NotifyPropertyChanged("ProgressNumeroFile"); }
        }

        private int progress;

        public int Progress
        {
            get { return progress; }
            set { progress = value; NotifyPropertyChanged("Progress"); }
        }

        private string progressNumero;

        public string ProgressNumero
        {
            get { return progressNumero; }
            set { progressNumero = value; NotifyPropertyChanged("ProgressNumero"); }
        }

        public Ordine OrdineUpload { get; set; }

        public int IDFileXML { get; set; }

        public bool CancellaFiles { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event with the given property name, and does nothing when there are no
        /// subscribers.
        /// </summary>
        protected virtual void NotifyPropertyChanged(string strInfo) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }
    }

    public class ListaUploadOrdineInfo : ObservableCollection<UploadOrdineInfo>
    {
        /// <summary>
        /// Only Progress and ProgressFile are set back to zero. The text counters, the order and
        /// the flags keep their values, and each assignment raises its own notification.
        /// </summary>
        public void ResettaInvio() {
            foreach (var d in this) {
                d.Progress = 0;
                d.ProgressFile = 0;
            }
        }
    }
}
