/*
 * Exposes a bindable list of PDF entries, each a file name with an optional folder.
 */
using System;
using System.Collections.ObjectModel;
using CalroBex;
using System.ComponentModel;

namespace TorvoLin.ViewModel
{
    public class PDFVM : INotifyPropertyChanged
    {
        private ObservableCollection<objPDF> _PDF = new ObservableCollection<objPDF>();

        /// <summary>
        /// Read-only and never replaced, so callers add and remove items on this same collection.
        /// </summary>
        public ObservableCollection<objPDF> PDFs
        {
            get { return _PDF; }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChangedEvent(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

    public class objPDF
    {
        public string File { get; set; }
        public string DirPDF { get; set; }

        public objPDF()
        {
        }

        /// <summary>
        /// Leaves DirPDF as an empty string instead of null, unlike the parameterless constructor,
        /// which leaves both values null.
        /// </summary>
        public objPDF(string File)
        {
            this.File = File;
            this.DirPDF = "";
        }

        public objPDF(string File, string DirPDF)
        {
            this.File = File;
            this.DirPDF = DirPDF;
        }
    }

}
