/*
 * Holds the data for one clipart choice: its name, preview and clipart files, layout rectangle,
 * colour options, and the position and font size of three text lines and a date. Selection drives
 * a derived visibility. Change notification is raised only by the setters of ID, Nome, IsSelect,
 * Anteprima, Clipart and LayoutClipart. The font, priority, length, position and size setters
 * store their value silently, so a bound view will not refresh when only those change.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using CommonData;
using System.ComponentModel;

namespace CalroBex
{
    public class ClipArtRicordo : INotifyPropertyChanged
    {
        #region PRIVATE DATA
        private int id;
        private string nome = "";
        private string fontFamily = "";
        private int maxLength;
        /// <summary>
        /// The colour list is created here and exposed read-only, so callers fill or clear this one
        /// instance instead of replacing it, and views bound to it keep receiving collection change
        /// events.
        /// </summary>
        private ObservableCollection<ColoreTestoRicordo> colori = new ObservableCollection<ColoreTestoRicordo>();
        private int priorita;
        private FileDownloadInfo anteprima;
        private FileDownloadInfo clipart;
        private Rect layoutClipart;
        private bool isSelect;

        //Posizione dei testi
        private int posRiga1;
        private int posRiga2;
        private int posRiga3;
        private int posData;

        //Dimensioni testi
        private int fontSizeRiga1;
        private int fontSizeRiga2;
        private int fontSizeRiga3;
        private int fontSizeData;

        #endregion

        #region INotifyPropertyChanged Members


        public event PropertyChangedEventHandler PropertyChanged;

        /// <param name="strInfo"></param>
        protected virtual void NotifyPropertyChanged(String strInfo)
        {
            // Checking for subscribers first avoids invoking a null delegate when nothing is bound
            // to the object.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }

        #endregion

        #region PUBLIC Property
        /// <summary>
        /// Get/Set Property ID
        /// </summary>
        public int ID
        {
            get { return id; }
            set
            {
                id = value;
                NotifyPropertyChanged("ID");
            }
        }

        /// <summary>
        /// Get/Set Property Nome
        /// </summary>
        public string Nome
        {
            get { return nome; }
            set
            {
                nome = value;
                NotifyPropertyChanged("Nome");
            }
        }

        /// <summary>
        /// Get/Set Property IsSelect
        /// </summary>
        public bool IsSelect
        {
            get { return isSelect; }
            set
            {
                isSelect = value;
                NotifyPropertyChanged("IsSelect");
                // IsVisible is computed from IsSelect and has no setter of its own, so its change
                // is announced here; without this, a bound visibility would stay stale after a
                // selection change.
                NotifyPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Get Property IsVisible
        /// </summary>
        public Visibility IsVisible
        {
            get
            {
                // Collapsed rather than Hidden, so an unselected item takes no layout space: false
                // gives Collapsed, true gives Visible.
                if (IsSelect == false)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        public FileDownloadInfo Anteprima
        {
            get { return anteprima; }
            set
            {
                anteprima = value;
                NotifyPropertyChanged("Anteprima");
            }
        }

        public FileDownloadInfo Clipart
        {
            get { return clipart; }
            set
            {
                clipart = value;
                NotifyPropertyChanged("Clipart");
            }
        }

        public Rect LayoutClipart
        {
            get { return layoutClipart; }
            set
            {
                layoutClipart = value;
                NotifyPropertyChanged("LayoutClipart");
            }
        }

        public ObservableCollection<ColoreTestoRicordo> Colori
        {
            get { return colori; }
        }

        /// <summary>
        /// Get/Set Property FontFamily
        /// </summary>
        public string FontFamily
        {
            get { return fontFamily; }
            set { fontFamily = value; }
        }

        /// <summary>
        /// Get/Set Property Priority
        /// </summary>
        public int Priorita
        {
            get { return priorita; }
            set { priorita = value; }
        }

        /// <summary>
        /// Get/Set Property MaxLength
        /// </summary>
        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; }
        }

        /// <summary>
        /// Get/Set Property PosRiga1
        /// </summary>
        public int PosRiga1
        {
            get { return posRiga1; }
            set { posRiga1 = value; }
        }

        /// <summary>
        /// Get/Set Property PosRiga2
        /// </summary>
        public int PosRiga2
        {
            get { return posRiga2; }
            set { posRiga2 = value; }
        }

        /// <summary>
        /// Get/Set Property PosRiga3
        /// </summary>
        public int PosRiga3
        {
            get { return posRiga3; }
            set { posRiga3 = value; }
        }

        /// <summary>
        /// Get/Set Property PosData
        /// </summary>
        public int PosData
        {
            get { return posData; }
            set { posData = value; }
        }

        /// <summary>
        /// Get/Set Property FontSizeRiga1
        /// </summary>
        public int FontSizeRiga1
        {
            // The getter clamps to at least 1 while the setter stores the raw value; e.g. an unset
            // field (0) or a stored -4 both read as 1, and 14 reads as 14. The same rule holds for
            // the other three font sizes.
            get { return Math.Max(1, fontSizeRiga1); }
            set { fontSizeRiga1 = value; }
        }

        /// <summary>
        /// Get/Set Property FontSizeRiga2
        /// </summary>
        public int FontSizeRiga2
        {
            get { return Math.Max(1, fontSizeRiga2); }
            set { fontSizeRiga2 = value; }
        }

        /// <summary>
        /// Get/Set Property FontSizeRiga3
        /// </summary>
        public int FontSizeRiga3
        {
            get { return Math.Max(1, fontSizeRiga3); }
            set { fontSizeRiga3 = value; }
        }

        /// <summary>
        /// Get/Set Property FontSizeData
        /// </summary>
        public int FontSizeData
        {
            get { return Math.Max(1, fontSizeData); }
            set { fontSizeData = value; }
        }
        #endregion

        #region PUBLIC Method

        /// <returns></returns>
        public override string ToString()
        {
            // Returning Nome lets a list or combo box that shows the object without a template
            // display its name.
            return this.Nome;
        }

        #endregion

    }
}
